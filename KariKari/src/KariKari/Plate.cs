/*
 * Coordinates the plate source, the suggestion arrow and the drag hint text. Initialize stores the
 * controller and initializes the parts. Each call to UpdatePlate updates the source first, then
 * shows the arrow while the source is full and the controller allows it, and stops the arrow
 * otherwise. A flag on GameModel.Instance.Plate keeps the drag text from appearing again after it
 * has been shown once.
 */
using UnityEngine;

namespace KariKari
{
    public class Plate : MonoBehaviour
    {
        private KariKariController m_controller;

        [SerializeField]
        private PlateSrc plateSrc;

        [SerializeField]
        private PlateArrow plateArrow;

        [SerializeField] 
        private BrimmedFont dragFont;

        public void Initialize(KariKariController _contoller)
        {
            m_controller = _contoller;

            plateSrc.Initialize(this);
            plateArrow.Initialize();

            dragFont.gameObject.SetActive(false);
        }

        public void PlaySuggestionArrow()
        {
            plateArrow.Play();
            // Once the shared flag is set, later plays show only the arrow and not the drag text.
            if (!GameModel.Instance.Plate.IsShowDragPlateText)
            {
                dragFont.gameObject.SetActive(true);
                GameModel.Instance.Plate.IsShowDragPlateText = true;
            }
        }

        public void StopSuggestionArrow()
        {
            plateArrow.Stop();
            // Stopping also hides the drag text, so it stays visible only while the arrow is
            // shown.
            dragFont.gameObject.SetActive(false);
        }

        public bool PlateIsMoving()
        {
            return plateSrc.PlateImageIsMoving();
        }

        void UpdatePlateArrow()
        {
            if ( plateSrc.IsSrcFull() && m_controller.WillShowPlateArrow() )
            {
                // ShowTutorial(2) is called on every update while the arrow condition holds.
                GameModel.Instance.ShowTutorial(2);
                PlaySuggestionArrow();
            }
            else
            {
                StopSuggestionArrow();
            }
        }

        public void UpdatePlate()
        {
            plateSrc.UpdatePlateSrc();
            UpdatePlateArrow();
        }
    }
}
