/*
 * Plays its sprite tweener forward each time the object is enabled.
 */
using UnityEngine;

public class FullLabel : MonoBehaviour
{
    [SerializeField]
    private SpriteTweener tweener;

    void OnEnable()
    {
        tweener.PlayFoward( true, 1 );

    }
}
