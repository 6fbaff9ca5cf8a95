using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a cost: its amount in short form and the icon of its currency (the sprite named after the
/// cost type, e.g. "coin").
/// </summary>
public class DCCostControl : MonoBehaviour
{
    public Text amountText;
    public Image typeIcon;

    public DCDoubleCost CostDouble
    {
        set
        {
            amountText.text = value.Amount.SizedString();
            typeIcon.sprite = SpriteProvider.Instance.GetSprite(value.type.ToString());
        }
    }
}
