/*
 * Runs the account creation screen, where the player types an agency name and cycles through
 * configured logos. The create button stays disabled until the name has non-space characters.
 * Creating an account builds starting employees and costumes from the base stats config and hands
 * them, with the chosen logo, name, budget and rating, to the data manager. It then fills the top
 * panel, starts the calendar, hides this screen and asks the game manager to build employees and
 * costumes from the saved data.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Costumes.Config;
using Employees;
using Managers;
using System;

namespace UI
{
    public class LoginUI : MonoBehaviour
    {
        [SerializeField] private AgencyBaseStatsConfig baseStats;
        [SerializeField] private LogoConfig logoConfig;

        [SerializeField] private TextMeshProUGUI welcomeMessageName;
        [SerializeField] private Button createButton;

        [Header( "Agency" )]
        [SerializeField] private TMP_InputField agencyNameField;

        [Header( "Logo Picker" )]
        [SerializeField] private Image logoIcon;
        [SerializeField] private Button prevLogoButton;
        [SerializeField] private Button nextLogoButton;


        private int currentLogoIndex;

        void Start()
        {
            createButton.interactable = false;

            agencyNameField.onValueChanged.AddListener( ( value ) =>
            {
                // A name of spaces only counts as empty and restores the default greeting.
                if ( value.Trim() == string.Empty )
                {
                    welcomeMessageName.text = "Teltatra studio!";
                    createButton.interactable = false;
                }
                else
                {
                    welcomeMessageName.text = value + "!";
                    // Here the trimmed value is never empty, so this always enables the button.
                    createButton.interactable = (value.Trim() != string.Empty);
                }
            } );

            createButton.onClick.AddListener( CreateAccount );

            prevLogoButton.onClick.AddListener( PrevLogo );
            nextLogoButton.onClick.AddListener( NextLogo ); 

            UpdateLogo();
        }


        private void CreateAccount()
        {
            var employeesDataArr = GameManager.Instance.GenerateEmployees( baseStats.employees );
            var costumesDataArr = GameManager.Instance.GenerateCostumes( baseStats.costumes );

            DataManager.Instance.Init( logoConfig.logos[currentLogoIndex].id,
                agencyNameField.text,
                baseStats.budget,
                baseStats.rating,
                costumesDataArr,
                employeesDataArr );

            GUIController.Instance.InitTopPanel( logoConfig.logos[currentLogoIndex].icon, agencyNameField.text, baseStats.budget );

            Calendar.Instance.StartCalendar();
            this.gameObject.SetActive( false );

            // These run after DataManager.Init has received the generated arrays.
            GameManager.Instance.GenerateEmployeesFromSave();
            GameManager.Instance.GenerateCostumesFromSave();
            Sound.SoundController.Instance.Play( SoundType.UIClick );
        }

        private void NextLogo()
        {
            currentLogoIndex++;
            // With 3 logos, index 2 steps to 3, equals the count and wraps to 0; PrevLogo wraps 0
            // to the last index the same way.
            if( currentLogoIndex == logoConfig.logos.Count )
            {
                currentLogoIndex = 0;
            }
            UpdateLogo();
            Sound.SoundController.Instance.Play( SoundType.UIClick );
        }

        private void PrevLogo()
        {
            currentLogoIndex--;
            if ( currentLogoIndex < 0 )
            {
                currentLogoIndex = logoConfig.logos.Count - 1;
            }
            UpdateLogo();
            Sound.SoundController.Instance.Play( SoundType.UIClick );
        }

        private void UpdateLogo()
        {
            logoIcon.sprite = logoConfig.logos[currentLogoIndex].icon;
        }

    }
}
