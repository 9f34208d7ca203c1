/*
 * Gives a point to the opposite player whenever any collider enters this trigger.
 */
using UnityEngine;

public class LooseCollider : MonoBehaviour
{
    PongPongGameLogic gameLogic;

    public bool player1;

    void Start()
    {
        gameLogic = FindObjectOfType<PongPongGameLogic>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        gameLogic.Score(!player1);
    }
}
