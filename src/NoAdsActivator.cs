/*
 * Fires the Pop trigger each time the object is enabled; DisableSelf turns the object off so the
 * next enable plays it again.
 */
using UnityEngine;

public class NoAdsActivator : MonoBehaviour
{
    [SerializeField]
    private Animator NoAdsAnimator;

    private void OnEnable()
    {
        NoAdsAnimator.SetTrigger("Pop");
    }

    public void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
