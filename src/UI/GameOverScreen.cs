/*
 * Fills the game-over screen once at Start with the agency logo and name, the number of days since
 * the game began and the total earned money followed by a dollar sign.
 */
using Managers;
using UnityEngine;

namespace UI
{
    public class GameOverScreen : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Image companyIcon;
        [SerializeField] private TMPro.TextMeshProUGUI companyName;
        [SerializeField] private TMPro.TextMeshProUGUI workingDays;
        [SerializeField] private TMPro.TextMeshProUGUI earnings;

        private void Start()
        {
            var dataManager = DataManager.Instance;
            companyIcon.sprite = dataManager.Logo;
            companyName.text = dataManager.AgencyName;
            workingDays.text = Calendar.Instance.GetDaysCountFromGameStart().ToString();
            earnings.text = dataManager.EarnedMoney.ToString() + "$";
        }
    }
}
