/*
 * Singleton holder that gives other scripts the shared Common UI component.
 */
using UnityEngine;

public class GameManager : SingletonMonoBehaviourFast<GameManager>
{
    [SerializeField] private bool debugFlag;

    [SerializeField] public Common common;

    protected override void Awake()
    {
        base.Awake();
    }
}
