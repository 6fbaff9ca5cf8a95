/*
 * Counts down to the next midnight in the time zone given by DataClass.timeDiffToPDT, and shows
 * the time left as text and as a filling gauge. OnEnable takes the shifted current time and sets
 * the target to the start of the following day. Update then refreshes at most once per
 * updateInterval real-time seconds, and it recomputes the target whenever the time left falls
 * outside one day.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftTimeToPDTUI : MonoBehaviour
{
    public UnityEngine.UI.Text leftTimeText;
    public Transform leftTimeGauge;
    public float updateInterval;
    private float nextUpdateTime;
    bool isStart = false;
    private System.DateTime zeroTime;
    private System.DateTime pdtTime;
    private float fullTimeOf24 = 86400;

    void OnEnable()
    {
        if(StartFlag.isStart == false || DataClass.Instance == null)
            return;

        isStart = true;
        // Setting the first update time to now makes the first Update refresh at once.
        nextUpdateTime = Time.realtimeSinceStartup;

        leftTimeText.text = "-";
        leftTimeGauge.localScale = Vector3.one;
        // Subtracting the offset shifts the local clock time into the target zone.
        this.pdtTime = System.DateTime.Now - DataClass.Instance.timeDiffToPDT;
        this.zeroTime = new System.DateTime(this.pdtTime.Year, this.pdtTime.Month, this.pdtTime.Day).AddDays(1);
    }

    void OnDisable()
    {
        isStart = false;
    }

    void Update()
    {
        if(!isStart)
            return;
        if(Time.realtimeSinceStartup >= nextUpdateTime)
        {
            nextUpdateTime = Time.realtimeSinceStartup + updateInterval;
            this.pdtTime = System.DateTime.Now - DataClass.Instance.timeDiffToPDT;
            float left = (float)(this.zeroTime - this.pdtTime).TotalSeconds;
            // A negative value means midnight has passed; a value of 86400 or more catches the
            // clock moving backwards.
            if(left < 0 || left >= this.fullTimeOf24)
            {
                this.zeroTime = new System.DateTime(this.pdtTime.Year, this.pdtTime.Month, this.pdtTime.Day).AddDays(1);
                left = (float)(this.zeroTime - this.pdtTime).TotalSeconds;
            }

            if(left > 3600)
            {
                // Above an hour the hours are shown unpadded, so 3725 seconds gives 1:02:05;
                // shorter times show minutes and seconds only, so 125 gives 02:05.
                leftTimeText.text = string.Format("{0}:{1:00}:{2:00}", Mathf.FloorToInt(left / 3600), Mathf.FloorToInt(left / 60) % 60, Mathf.FloorToInt(left) % 60);
            }
            else
            {
                leftTimeText.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(left / 60) % 60, Mathf.FloorToInt(left) % 60);
            }
            // The gauge width is the fraction of the day already elapsed: 21600 seconds left gives
            // 0.75.
            leftTimeGauge.localScale = new Vector3((fullTimeOf24 - left) / fullTimeOf24, 1, 1);
        }
    }
}
