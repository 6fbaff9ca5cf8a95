/*
 * Switches anchor on and off each frame to match visibility. If renderObj is set, its
 * Renderer.isVisible decides; otherwise, if cutOffRect is set, an axis-aligned world-space overlap
 * with that rect decides; with neither set, anchor is left as it is. The cut-off bounds are taken
 * by SetCutOffRect or OnEnable. This object's own extents are taken once in OnEnable, so later
 * moves are followed but later resizes are not.
 */
using UnityEngine;

public class VisibleLink : MonoBehaviour
{
    public RectTransform cutOffRect;
    public Renderer renderObj;
    public GameObject anchor;


    /// <summary>
    /// World-space (xMin, yMin, xMax, yMax) of cutOffRect, fixed until the next SetCutOffRect call
    /// or enable.
    /// </summary>
    Vector4 bound;
    /// <summary>
    /// Own extents, scaled but without position; Update adds the current position, so moves are
    /// followed.
    /// </summary>
    Vector4 myBound;
    RectTransform myTrans;

    public void SetCutOffRect(RectTransform rect)
    {
        cutOffRect = rect;
        
        bound = new Vector4(
            cutOffRect.rect.xMin * cutOffRect.lossyScale.x + cutOffRect.position.x, 
            cutOffRect.rect.yMin * cutOffRect.lossyScale.y + cutOffRect.position.y, 
            cutOffRect.rect.xMax * cutOffRect.lossyScale.x + cutOffRect.position.x,
            cutOffRect.rect.yMax * cutOffRect.lossyScale.y + cutOffRect.position.y); 
    }
    
    void OnEnable()
    {
        if(cutOffRect != null)
        {
            bound = new Vector4(
                cutOffRect.rect.xMin * cutOffRect.lossyScale.x + cutOffRect.position.x, 
                cutOffRect.rect.yMin * cutOffRect.lossyScale.y + cutOffRect.position.y, 
                cutOffRect.rect.xMax * cutOffRect.lossyScale.x + cutOffRect.position.x,
                cutOffRect.rect.yMax * cutOffRect.lossyScale.y + cutOffRect.position.y); 
        }
        myTrans = this.transform as RectTransform;
        myBound = new Vector4(
            myTrans.rect.xMin * myTrans.lossyScale.x, 
            myTrans.rect.yMin * myTrans.lossyScale.y, 
            myTrans.rect.xMax * myTrans.lossyScale.x,
            myTrans.rect.yMax * myTrans.lossyScale.y);
    }
    
    void Update()
    {
        if(renderObj != null)
        {
            // Renderer.isVisible is true while any camera renders the object, and in the editor
            // that includes the scene view camera.
            if(renderObj.isVisible == false && anchor.activeSelf)
            {
                anchor.SetActive(false);
            }
            else if(renderObj.isVisible && !anchor.activeSelf)
            {
                anchor.SetActive(true);
            }
        }
        else if(cutOffRect != null)
        {
            // A strict test on both axes, so touching edges count as hidden. For example, own xMax
            // 50 at x 100 reaches 150 and is visible against a bound xMin of 149, but not against
            // 150.
            bool isVisible = myBound.z + myTrans.position.x > bound.x &&
                myBound.x + myTrans.position.x < bound.z && 
                myBound.w + myTrans.position.y > bound.y && 
                myBound.y + myTrans.position.y < bound.w; 

            if(isVisible == false && anchor.activeSelf)
            {
                anchor.SetActive(false);
            }
            else if(isVisible && !anchor.activeSelf)
            {
                anchor.SetActive(true);
            }
        }   
    }
}
