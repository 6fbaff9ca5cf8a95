using UnityEngine;

public static class DCUtility
{
    /// <summary>
    /// Plays a one-shot sound by name at the origin.
    /// </summary>
    public static void soundPopAtOrigin(string soundName, bool loop = false)
    {
        AudioSource.PlayClipAtPoint(AudioClip.Create(soundName, 1, 1, 44100, false), Vector3.zero);
    }

    /// <summary>
    /// A random point inside the collider's box, the box scaled by scale around its centre.
    /// </summary>
    public static Vector3 getRandomPosFromCollider(BoxCollider2D area, float scale)
    {
        Vector3 center = getCenterPosFromCollider(area);
        Vector3 lossy = area.transform.lossyScale;
        float halfX = area.size.x * lossy.x * scale / 2f;
        float halfY = area.size.y * lossy.y * scale / 2f;
        return new Vector3(Random.Range(center.x - halfX, center.x + halfX), Random.Range(center.y - halfY, center.y + halfY), center.z);
    }

    public static Vector3 getCenterPosFromCollider(BoxCollider2D area)
    {
        Vector3 pos = area.transform.position;
        Vector3 lossy = area.transform.lossyScale;
        return new Vector3(pos.x + area.offset.x * lossy.x, pos.y + area.offset.y * lossy.y, pos.z);
    }
}
