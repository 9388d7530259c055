/*
 * Drives a panel's Animator purely by triggers: on Awake a non-default panel is set invisible,
 * while the default panel plays its enter animation.
 */
using UnityEngine;

public class Animateable : MonoBehaviour
{
    public bool isDefaultPanel = false;
    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
        if (!isDefaultPanel)
        {
            animator.SetTrigger("Invisible");
        }
        else
        {
            EnterAnim();
        }
    }

    public void EnterAnim()
    {
        animator.SetTrigger("Enter");
    }

    public void ExitAnim()
    {
        animator.SetTrigger("Exit");
    }
}
