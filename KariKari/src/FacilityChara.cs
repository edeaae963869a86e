/*
 * Drives one visitor character whose animator holds one layer per facility. Initialize picks the
 * layer for its id by weight, and Appear shows the character. UpdateChara, called each frame, may
 * play a random action after each finished idle loop.
 */
using UnityEngine;

public class FacilityChara : MonoBehaviour
{
	[SerializeField] private Animator animator;
    /// <summary>
    /// Percent chance per idle loop. Random.Range(0, 100) yields 0 to 99, so a value of 0 never
    /// triggers and 100 always does.
    /// </summary>
    [SerializeField] private int RandomActionProbablity;

	public int id { get; private set; }
    private int idleLoopCount = 0;

    public void Initialize(int _id)
    {
        idleLoopCount = 0;
        id = _id;
        // Ids are 1-based and layers 0-based, so id 3 uses layer 2. An out-of-range layer is only
        // logged, and every layer then gets weight 0.
        int layer = id-1;
        if (0 > layer || layer >= animator.layerCount ){
            Debug.LogError(string.Format("facility chara id [{0}] is out of bound, or animator layer count [{1}] is short", layer, animator.layerCount));
        }
        SwitchAnimatorLayer(animator, layer);
    }

    public bool IsHide()
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName("hide");
    }

    public void Appear(bool isFast)
    {
        if (isFast)
        {
            animator.Play("idle");
        }
        else
        {
            // A non-fast appear starts only from hide, so repeated calls while visible do not
            // restart it.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("hide"))
            {
                animator.Play("appear");
            }
        }
    }

    public void UpdateChara()
    {
        AnimatorStateInfo stateinfo = animator.GetCurrentAnimatorStateInfo(0);

        if (stateinfo.IsName("idle"))
        {
            int prevCount = idleLoopCount;
            // The whole part of normalizedTime counts finished loops. Going from 1.9 to 2.05 moves
            // the count from 1 to 2 and rolls once, while a jump of two loops in one frame rolls
            // nothing.
            idleLoopCount = Mathf.FloorToInt(stateinfo.normalizedTime);
            if (idleLoopCount - prevCount == 1)
            {
                int rand = Random.Range(0, 100);
                if (rand < RandomActionProbablity)
                {
                    animator.Play("action");
                }
            }
        }
    }

    private void SwitchAnimatorLayer(Animator animator, int layer)
    {
        for (int i=0; i<animator.layerCount; i++)
        {
            float weight = 0.0f;
            if (i == layer)
            {
                weight = 1.0f;
            }
            animator.SetLayerWeight(i, weight);
        }
    }
}
