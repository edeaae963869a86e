/*
 * Shows how long until food storage is full, with hours, minutes and seconds each drawn by its own
 * Numbers. Start sets up the displays and the localized texts. Each Update asks FoodModel for the
 * seconds left and picks a state: a countdown while the time is above zero, the full label at zero
 * when food is at its limit, and otherwise the infinite label. Each Update leaves exactly one of
 * the three objects active.
 */
using UnityEngine;

namespace KariKari
{
    public class TimeRemaining : MonoBehaviour
    {
        /// <summary>
        /// Each field shows at most two digits, so larger values are capped at 99.
        /// </summary>
        const ulong MaxNumVal = 99;

        private enum TimeRemainingState
        {
            CountDown,
            Full,
            Infinite,
        }

        [SerializeField]
        private Numbers hrNumbers;

        [SerializeField]
        private Numbers minNumbers;

        [SerializeField]
        private Numbers secNumbers;

        [SerializeField]
        private UILabel hrUnit;

        [SerializeField]
        private UILabel minUnit;

        [SerializeField]
        private UILabel secUnit;

        [SerializeField]
        private UILabel captionText;
        
        [SerializeField]
        private UILabel fullText;

        [SerializeField]
        private BrimmedFont fullLabel;

        [SerializeField]
        private BrimmedFont infiniteLabel;

        [SerializeField]
        private GameObject timeRemaining;

        FoodModel Food;

        public void Initialize()
        {
            Food = GameModel.Instance.Food;

            Numbers.InitParam initParam = new Numbers.InitParam();
            hrNumbers.Initialize(initParam);
            minNumbers.Initialize(initParam);
            secNumbers.Initialize(initParam);

            hrUnit.text = LocalizationManager.GetText("hours");
            minUnit.text = LocalizationManager.GetText("minutes");
            secUnit.text = LocalizationManager.GetText("seconds");
            captionText.text = LocalizationManager.GetText("TimeText_caption");
            fullText.text = LocalizationManager.GetText("TimeText_full");
            fullLabel.text = LocalizationManager.GetText("TimeText_FullKariKari");
            infiniteLabel.text = LocalizationManager.GetText("TimeText_NoFacility");
        }

        public void SetTimeValue(ulong remainingSeconds)
        {
            // Example: 7384 seconds gives 2 hours (7200) and leaves 184, which gives 3 minutes
            // (180) and 4 seconds.
            ulong hr = remainingSeconds / 3600;
            remainingSeconds -= hr * 3600;

            ulong min = remainingSeconds / 60;
            remainingSeconds -= min * 60;

            ulong sec = remainingSeconds;

            hrNumbers.SetNumber(CapValue(hr));
            minNumbers.SetNumber(CapValue(min));
            secNumbers.SetNumber(CapValue(sec));
        }

        ulong CapValue(ulong num)
        {
            // Only hours can go above 99, since minutes and seconds are already below 60. For
            // example, 360000 seconds is 100 hours and shows as 99.
            return num < 0 ? 0 : (num > MaxNumVal ? MaxNumVal : num);
        }

        void SetActiveLabel(TimeRemainingState state)
        {
            fullLabel.gameObject.SetActive(state == TimeRemainingState.Full);
            infiniteLabel.gameObject.SetActive(state == TimeRemainingState.Infinite);
            timeRemaining.gameObject.SetActive(state == TimeRemainingState.CountDown);
        }

        void Start()
        {
            Initialize();
        }

        void Update()
        {
            ulong timeToFull = Food.GetTimeToFull();
            // Zero means there is nothing to count down. The limit check then separates a full
            // store from the Infinite state.
            if (timeToFull > 0)
            {
                SetActiveLabel(TimeRemainingState.CountDown);
                SetTimeValue(timeToFull);
            }
            else
            {
                if (Food.IsFoodLimit())
                {
                    SetActiveLabel(TimeRemainingState.Full);
                }
                else
                {
                    SetActiveLabel(TimeRemainingState.Infinite);
                }
            }
        }
    }
}
