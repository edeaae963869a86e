/*
 * Handles presses on the paw. Each press-down asks the controller to add click food and spawns tap
 * particles, scaled by OneClickFood, unless food is at its limit. It then plays one of three tap
 * sounds at random, rate-limited by minPlayAudioInterval. Initialize must be called first: it
 * stores the controller, hides the super paw, binds the sound methods from AudioManager and
 * enables particles. Other code drives the super paw and the combo effect through the public
 * methods.
 */
using KariKari;
using UnityEngine;

[RequireComponent( typeof( BoxCollider ) ) ]
[RequireComponent( typeof( UISprite ) ) ]
public class NekoPaw : MonoBehaviour
{
    private KariKariController m_Controller;

    [SerializeField]
    private ParticleSpawnar particleSpawnar;

    [SerializeField]
    private Animator superNekoPawAnimator;

    [SerializeField]
    private ParticleSystem comboParticle;

    private bool isInitialized = false;
    private ulong comboCount = 0;   // 未使用だけど

    const int NumSE = 3;
    /// <summary>
    /// Holds the three AudioManager tap-sound methods. They are filled in Initialize, and the
    /// entries stay null until then.
    /// </summary>
    System.Action[] tapAudios = new System.Action[NumSE];

    float lastPlayAudioTime = -1f;
    const float minPlayAudioInterval = 0.1f;	// この時間以内のタップでは音を発生せず、同時発音数を制限する

    const float particleUpRate = 0.5f;
    const int MAX_ONE_CLICK_FOR_PARTICLE = 100;
    const int MAX_TAP_PARTICLE_NUM = 10;

    public void Initialize(KariKariController controller)
    {
        m_Controller = controller;
        isInitialized = true;
        superNekoPawAnimator.Play("hide");

        tapAudios[0] = AudioManager.Instance.PlayPawTap1;
        tapAudios[1] = AudioManager.Instance.PlayPawTap2;
        tapAudios[2] = AudioManager.Instance.PlayPawTap3;

        lastPlayAudioTime = -1f;
    }

    public void EnableSuperNekoPaw(bool isFast)
    {
        if (isFast)
        {
            // Fast mode jumps straight to the start of the idle state instead of playing the
            // appear animation.
            superNekoPawAnimator.Play("idle", 0, 0f);
        }
        else
        {
            superNekoPawAnimator.Play("appear");
        }
    }

    public void DisableSuperNekoPaw()
    {
        superNekoPawAnimator.Play("hide");
    }

    public void Combo()
    {
        comboParticle.Play();

        AudioManager.Instance.PlayPawTapCombo();
    }

    bool CheckPlayAudioInterval()
    {
        // A negative time means no sound has played yet. With the 0.1 s interval, taps at 2.00 and
        // 2.05 play one sound, and a tap at 2.15 plays again.
        if (lastPlayAudioTime < 0f || Time.time - lastPlayAudioTime > minPlayAudioInterval)
        {
            return true;
        }

        return false;
    }

    void UpdatePlayAudioTime()
    {
        lastPlayAudioTime = Time.time;
    }

    void OnPress(bool isDown)
    {
        if (!isDown) return;

        // When the controller is absent, only the particles and the sound run.
        if (m_Controller != null)
        {
            m_Controller.FoodClick();
        }

        if ( isInitialized && particleSpawnar != null )
        {
            if (GameModel.Instance.Food.IsFoodLimit() == false)
            {
                var param = new ParticleSpawnar.CreateParam();
                param.screenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
                if (GameModel.Instance.Food != null)
                {
                    var particleNum = 1;
                    if (GameModel.Instance.Food.OneClickFood > 1)
                    {
                        // Example: OneClickFood of 25 gives a rate of 0.25, whose square root is
                        // 0.5, so 5 particles are spawned. A value of 100 or more gives 10.
                        var particleRate = Mathf.Clamp(GameModel.Instance.Food.OneClickFood, 0, MAX_ONE_CLICK_FOR_PARTICLE) / (float)MAX_ONE_CLICK_FOR_PARTICLE;
                        particleRate = Mathf.Pow(particleRate, particleUpRate);
                        particleNum = Mathf.FloorToInt(MAX_TAP_PARTICLE_NUM * particleRate);
                    }
                    // At least one particle is requested.
                    if (particleNum < 1)
                    {
                        particleNum = 1;
                    }
                    param.maxParticles = particleNum;
                }

                particleSpawnar.CreateParticle(param);
            }
        }

        if (CheckPlayAudioInterval())
        {
            // Random.Range with int bounds excludes the upper bound, so idx is 0, 1 or 2.
            int idx = Random.Range(0, NumSE);
            if (tapAudios[idx] != null)
            {
                tapAudios[idx]();
            }
            // The time is updated only when a sound plays, so a steady stream of fast taps still
            // makes a sound about every 0.1 s.
            UpdatePlayAudioTime();
        }
    }
}
