/*
 * Fires the animator's "Start" trigger to play the scene transition.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
    public Animator transition;

    public void startTransition()
    {
        transition.SetTrigger("Start");
    }
}
