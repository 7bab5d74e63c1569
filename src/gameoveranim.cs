/*
 * Watches the rayball object and, once it is inactive, plays the game-over animation and later
 * loads scene index 1.
 */
using UnityEngine;

public class gameoveranim : MonoBehaviour
{
    private Animator anim;

    private float timer;

    public GameObject rayball;

    private void Start()
    {
        this.anim = base.GetComponent<Animator>();
    }

    private void Update()
    {
        if (!rayball.activeSelf)
        {
            this.anim.SetTrigger("gameover");
            // The timer only counts frames where rayball is inactive.
            timer += Time.deltaTime;
            if (timer > 2f)
            {
                Application.LoadLevel(1);
            }
        }
    }
}
