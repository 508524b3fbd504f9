/*
 * Keeps the top info bar in step with the data manager. On load it shows the logo, agency name and
 * budget, and shows the login window only when there is no account. After that it follows budget
 * changes and calendar ticks. InitTopPanel lets account creation fill the same fields directly,
 * and the exit button quits the application.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Utils;
using Managers;
using System;

namespace UI
{
    public class GUIController : SingletonComponent<GUIController>
    {
        [SerializeField] private GameObject loginWindow;
        [Header( "Top Info Panel" )]
        [SerializeField] private Image logo;
        [SerializeField] private TextMeshProUGUI agencyText;
        [SerializeField] private TextMeshProUGUI budgetText;
        [SerializeField] private TextMeshProUGUI dateTimeText;
        [SerializeField] private Button exitButton;

        private DataManager dataManager;

        void Start()
        {
            dataManager = DataManager.Instance;
            // The date label stays hidden until the calendar sends its first time.
            dateTimeText.gameObject.SetActive(false);

            dataManager.SubscribeOnLoad( () =>
            {
                loginWindow.SetActive( !dataManager.HasAccount );
                logo.sprite = dataManager.Logo;
                agencyText.text = dataManager.AgencyName;
                budgetText.text = dataManager.Budget.ToString();
            } );

            dataManager.SubscribeOnBudgetChange( UpdateBudgetText );
            Calendar.Instance.SubscribeOnTimer( UpdateDateTimeText );
            exitButton.onClick.AddListener( ExitGame );

        }

        public void InitTopPanel( Sprite sp, string agencyName, int budget)
        {
            this.logo.sprite = sp;
            this.agencyText.text = agencyName;
            this.budgetText.text = budget.ToString();
        }

        private void UpdateBudgetText( int budget)
        {
            this.budgetText.text = budget.ToString();
        }

        private void UpdateDateTimeText( DateTime dateTime )
        {
            if( !dateTimeText.gameObject.activeInHierarchy )
            {
                dateTimeText.gameObject.SetActive( true );
            }

            // The pattern gives the full month name, abbreviated weekday, two-digit day and
            // 24-hour hours and minutes.
            this.dateTimeText.text = dateTime.ToString( "MMMM, ddd dd, HH:mm");
        }

        public void ExitGame()
        {
            Sound.SoundController.Instance.Play( SoundType.UIClick );
            Application.Quit();
        }
    }
}
