/*
 * Weapon hits lower Health. The first time Health reaches zero or below, the target marks itself
 * destroyed, adds Score to the level and rewrites the GUIScore text.
 */
using UnityEngine;

public class DestroyableTarget : MonoBehaviour
{
    public float Health = 100.0f;
    public float Score = 1000.0f;
    public bool Destroyed;

    public void Hit(float damage)
    {
        Health -= damage;
        if (!Destroyed && Health <= 0.0f)
        {
            Destroyed = true;
            Level.ActiveLevel.LevelScore += Score;
            GameObject.Find("GUIScore").GetComponent<GUIText>().text = string.Format("{0:#,##0}", Level.ActiveLevel.LevelScore);
        }
    }
}
