/*
 * Plays or stops the serialized confetti and smoke particle systems. Passing true makes child
 * particle systems follow the same call.
 */
using UnityEngine;

public class EffectSpawner : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem confetti;

    [SerializeField]
    private ParticleSystem smoke;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayConfetti()
    {
        confetti.Play( true );
    }

    public void StopConfetti()
    {
        confetti.Stop( true );
    }

    public void PlaySmoke()
    {
        smoke.Play( true );
    }

    public void StopSmoke()
    {
        smoke.Stop( true );
    }
}
