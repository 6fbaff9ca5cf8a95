/*
 * Culls the content of scroll items. Each frame, every active child of anchor that has children
 * gets its first child switched on only while the child's rectangle overlaps this object's
 * rectangle. Rectangles are estimated in world space as position plus rect edges times lossy
 * scale, which ignores rotation.
 */
using UnityEngine;

public class ScrollMemberOpt : MonoBehaviour
{
    public Transform anchor;
    RectTransform myRect;
    /// <summary>
    /// World bounds as (xMin, yMin, xMax, yMax), computed once in Awake, so later moves or resizes
    /// of this viewport are not reflected.
    /// </summary>
    Vector4 myBound;
    
    void Awake()
    {
        myRect = this.transform as RectTransform;
        
        myBound = new Vector4(
            myRect.rect.xMin * myRect.lossyScale.x + myRect.position.x, 
            myRect.rect.yMin * myRect.lossyScale.y + myRect.position.y, 
            myRect.rect.xMax * myRect.lossyScale.x + myRect.position.x,
            myRect.rect.yMax * myRect.lossyScale.y + myRect.position.y); 
    }
    
    void Update()
    {
        for(int i = 0; i < anchor.childCount; i++)
        {
            RectTransform child = anchor.GetChild(i) as RectTransform;
            if(child.gameObject.activeSelf == false || child.childCount <= 0)
                continue;
            
            Vector4 childBound = new Vector4(
                child.rect.xMin * child.lossyScale.x + child.position.x, 
                child.rect.yMin * child.lossyScale.y + child.position.y, 
                child.rect.xMax * child.lossyScale.x + child.position.x,
                child.rect.yMax * child.lossyScale.y + child.position.y); 
            
            // A strict overlap test on both axes; rectangles that only touch at an edge count as
            // hidden.
            bool isToDisplay = childBound.z > myBound.x && childBound.x < myBound.z && 
                              childBound.w > myBound.y && childBound.y < myBound.w;
            
            // SetActive is called only when the state actually changes, not on every frame.
            if(!isToDisplay && child.GetChild(0).gameObject.activeSelf)
            {
                child.GetChild(0).gameObject.SetActive(false);
            }
            else if(isToDisplay && !child.GetChild(0).gameObject.activeSelf)
            {
                child.GetChild(0).gameObject.SetActive(true);
            }
        }
    }
}
