/*
 * Shows or hides all of its sprites together to mark the limited state. SetLimited(true) enables
 * every sprite and false disables them. Initialize starts with all of them hidden.
 */
using UnityEngine;

namespace KariKari
{
    public class MaxIcon : MonoBehaviour
    {
        [SerializeField]
        private UISprite[] sprites;

        public void Initialize()
        {
            InitSprites();
        }

        public void SetLimited(bool isLimited)
        {
            if (isLimited)
            {
                Show();
            }
            else
            {
                Off();
            }
        }

        void InitSprites()
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].enabled = false;
            }
        }

        void Show()
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].enabled = true;
            }
        }

        void Off()
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].enabled = false;
            }
        }
    }
}
