using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simple dialog: a title, a message and one button, each with an optional picture. The button
/// calls the given action, if any, and closes the dialog.
/// </summary>
public class Dialogue : MonoBehaviour
{
    public Text titleText;
    public Image titleImage;
    public Text messageText;
    public Image messageImage;
    public Text buttonText;

    System.Action onButton;

    public void Init(string title, Sprite titleSprite, string message, Sprite messageSprite, string button, System.Action action)
    {
        titleText.text = title;
        messageText.text = message;
        buttonText.text = button;
        titleImage.sprite = titleSprite;
        titleImage.gameObject.SetActive(titleSprite != null);
        messageImage.sprite = messageSprite;
        messageImage.gameObject.SetActive(messageSprite != null);
        onButton = action;
    }

    public void ButtonAct_Ok()
    {
        if (onButton != null)
            onButton();
        Destroy(gameObject);
    }
}
