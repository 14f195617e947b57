/*
 * Handles a ball that enters this trigger: it leaves ContentManager's list at once, so the
 * game-over check that follows counts it gone, while its object is destroyed 0.2 seconds later.
 */
using UnityEngine;
[RequireComponent(typeof(Collider2D))]
public class Bottom : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Ball")
        {
            Destroy(collision.gameObject, 0.2f);
            GameManager.instance._contentManager.RemoveBall(collision);
            GameManager.instance.CheckGameOver();
            SaveManager.Instance._soundManager.PlayGameSE(SoundManager.GameSEType.BallLost);
        }
    }
}
