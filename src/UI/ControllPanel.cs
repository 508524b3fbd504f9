/*
 * Shows or hides a screen by checking that it is the screen last recorded through SetActiveScreen
 * and that the last clicked toggle is on; SetToggle must run before ShowScreeen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ControllPanel : MonoBehaviour
    {
        private Toggle clickedToggle;
        private GameObject activeScreen;

        public void SetToggle( Toggle toggle )
        {
            clickedToggle = toggle;
            Sound.SoundController.Instance.Play( SoundType.UIClick );
        }

        public void SetActiveScreen( GameObject screen )
        {
            activeScreen = screen;
        }

        public void ShowScreeen( GameObject screen)
        {
            screen.SetActive( screen == activeScreen && clickedToggle.isOn );
        }
    }
}
