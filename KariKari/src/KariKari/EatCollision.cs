using UnityEngine;

namespace KariKari
{
    public class EatCollision : MonoBehaviour
    {
        [SerializeField]
        private PlateImage plateImage;

        void OnTriggerEnter(Collider collider)
        {
            // Triggers still reach a disabled behaviour, so a plate is eaten only once.
            if (!enabled)
            {
                return;
            }

            var t = collider.GetComponent<MyNekoEatTrigger>();

            // 部位のコライダー以外に衝突していた場合に処理しない
            if (t == null)
            {
                return;
            }

            t.OnEatTrigger(plateImage.transform.position);

            plateImage.OnEatTrigger();

            enabled = false;
        }
    }
}
