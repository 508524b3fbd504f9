/*
 * Lets the player page through the costume list in a config, showing each entry's name, icon,
 * owned count and prices, and buying or selling the shown costume through the game manager. Owned
 * counts come as a list of type and count pairs. The list is fetched on Show and again after each
 * buy or sell, so the display follows the manager's state. Every button handler ends in UpdateUI.
 * UpdateUI enables buying only when the budget covers the price, and selling only when at least
 * one is owned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Costumes.Config;
using Costumes;


namespace UI
{
    public class CostumePanel : MonoBehaviour
    {
        [SerializeField] private CostumeConfig costumeConfig;
        [SerializeField] private GameObject panel;
        [SerializeField] private Image costumeImage;
        [SerializeField] private TMPro.TextMeshProUGUI costumeNameText;
        [SerializeField] private TMPro.TextMeshProUGUI costumeAmountText;
        [SerializeField] private TMPro.TextMeshProUGUI costumeIndexText;
        [SerializeField] private TMPro.TextMeshProUGUI buyCostumePriceText;
        [SerializeField] private TMPro.TextMeshProUGUI sellCostumePriceText;

        [SerializeField] private Button prevCostumeButton;
        [SerializeField] private Button nextCostumeButton;
        [SerializeField] private Button buyCostumeButton;
        [SerializeField] private Button sellCostumeButton;

        /// <summary>
        /// Zero-based position in the config list; the label shows it plus one, so index 0 of 4
        /// reads 1/4.
        /// </summary>
        private int currentCostumeIndex = 0;
        private int costumesAmount;
        /// <summary>
        /// The entry UpdateUI last showed; buy and sell act on its type.
        /// </summary>
        private Costumes.Config.CostumeData costumeData;
        private List<(CostumeType, int)> costumes = new List<(CostumeType, int)>();

        private void Start()
        {
            // The count is read once here, so the paging wrap-around uses the config size at
            // startup.
            costumesAmount = costumeConfig.data.Count;
            costumeIndexText.text = $"{currentCostumeIndex + 1}/{costumesAmount}";

            prevCostumeButton.onClick.AddListener( PrevCostume );
            nextCostumeButton.onClick.AddListener( NextCostume );
            buyCostumeButton.onClick.AddListener( BuyCostume );
            sellCostumeButton.onClick.AddListener( SellCostume );
        }

        public void Show(bool v = true)
        {
            panel.SetActive( v );
            costumes = Managers.GameManager.Instance.GetCostumeByType();
            UpdateUI();
        }

        private void NextCostume()
        {
            // Wraps forward: with 4 costumes, index 3 steps to 4, which equals the count and
            // resets to 0.
            currentCostumeIndex++;
            if( currentCostumeIndex == costumesAmount )
            {
                currentCostumeIndex = 0;
            }
            UpdateUI();
            Sound.SoundController.Instance.Play( SoundType.UIClick );
        }

        private void PrevCostume()
        {
            currentCostumeIndex--;
            // Wraps backward: from 0 the index goes to -1 and becomes the last index,
            // costumesAmount minus one.
            if ( currentCostumeIndex < 0 )
            {
                currentCostumeIndex = costumesAmount - 1;
            }

            UpdateUI();
            Sound.SoundController.Instance.Play( SoundType.UIClick );
        }

        private void UpdateUI()
        {
            costumeData = costumeConfig.data[currentCostumeIndex];

            costumeIndexText.text = $"{ currentCostumeIndex + 1}/{costumesAmount}";
            costumeNameText.text = costumeData.name;
            costumeImage.sprite = costumeData.icon;
            // List.Find on a tuple list returns the default pair when no entry matches, so a type
            // the player has never owned shows 0.
            costumeAmountText.text = costumes.Find( x => x.Item1 == costumeConfig.data[currentCostumeIndex].type ).Item2.ToString();

            buyCostumePriceText.text = $"{costumeData.buyPrice}$";
            sellCostumePriceText.text = $"{costumeData.sellPrice}$";

            buyCostumeButton.interactable = Managers.DataManager.Instance.Budget >= costumeData.buyPrice;
            sellCostumeButton.interactable = costumes.Find( x => x.Item1 == costumeConfig.data[currentCostumeIndex].type ).Item2 > 0;
        }

        private void BuyCostume()
        {
            Managers.GameManager.Instance.BuyCostume( costumeData.type );
            costumes = Managers.GameManager.Instance.GetCostumeByType();
            UpdateUI();
            Sound.SoundController.Instance.Play( SoundType.UIClick );
        }

        private void SellCostume()
        {
            Managers.GameManager.Instance.SellCostume( costumeData.type );
            costumes = Managers.GameManager.Instance.GetCostumeByType();
            UpdateUI();
            Sound.SoundController.Instance.Play( SoundType.UIClick );
        }
    }
}
