/*
 * Builds the cross-fade transition from the Image on _transitionTweenNode in Init; _transition
 * stays null until Init runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TransitionManager : MonoBehaviour
{
    public Transform _transitionTweenNode;

    /// <summary>
    /// 过场动画
    /// </summary>
    public ISceneTranstion _transition;

    public void Init()
    {
        _transition = new SceneTransition_CrossFade(_transitionTweenNode.GetComponent<Image>());
        _transition.Init();
    }
}
