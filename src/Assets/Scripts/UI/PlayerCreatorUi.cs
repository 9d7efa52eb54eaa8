/*
 * Screen for creating a player. Each time it is navigated to, it resets the name and army fields
 * to placeholder text. On validate it reads both fields and adds a player to the shared
 * DataContainer. It then resets the fields and returns to the player selector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI {
    public class PlayerCreatorUi : UiScreen {

        private const string defaultPlayerName = "General name";
        private const string defaultArmyName = "Army name";

        public GameObject PlayerImageField;
        public GameObject PlayerNameField;
        public GameObject PlayerArmyNameField;

        public override void OnNavigateTo() {
            ReinitFields();
        }

        public void OnValidateClick() {
            string playerName = PlayerNameField.GetComponent<InputField>().text;
            string armyName = PlayerArmyNameField.GetComponent<InputField>().text;
            // The image index is fixed at 0 in this method.
            int playerImage = 0;
            // Input is rejected only when both fields still hold their defaults, so changing just
            // one of them is enough to add a player.
            if (playerName == defaultPlayerName && armyName == defaultArmyName) {
                return;
            }
            DataContainer.GetInstance().AddPlayer(playerName, armyName, playerImage);
            ReinitFields();
            OnBackClick();
        }

        public void OnBackClick() {
            screenManager.NavigateToScreen(screenManager.PlayerSelector);
        }

        private void ReinitFields() {
            PlayerNameField.GetComponent<InputField>().text = defaultPlayerName;
            PlayerArmyNameField.GetComponent<InputField>().text = defaultArmyName;
        }
    }
}
