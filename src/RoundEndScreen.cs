/*
 * Switches the match view to a podium. PlayWinScreen hides the main UI and each character's
 * on-canvas panel, moves the two given hero transforms onto the winning side's podium slots, plays
 * that side's camera animation and the podium UI animation, and shows the heroes' names. Reset
 * restores the main UI and the panels and clears the stored heroes, so it is the call that follows
 * PlayWinScreen.
 */
using PunTeams;
using TMPro;
using UnityEngine;

public class RoundEndScreen : MonoBehaviour {

    public GameObject mainUICanvas;
    public GameObject gameCamera;

    public Animator cameraAnimator, canvasAnimator;

    public Transform[] capitolHeroPositions;
    public Transform[] wildlingHeroPositions;

    public TextMeshProUGUI playerOneName, playerTwoName;

    private Transform player1, player2;

    /// <summary>
    /// Either transform may be null: that hero is then neither moved nor named, and its name text
    /// keeps whatever it showed before. Each non-null transform needs a Hero component to supply
    /// its name.
    /// </summary>
    public void PlayWinScreen(bool won, Team winningTeam, Transform playerOne, Transform playerTwo)
    {
        mainUICanvas.SetActive(false);
        this.gameObject.SetActive(true);
        foreach(Character c in AIPlayerManager.Instance.GetAllCharacters().Values)
        {
            c.ssPanel.ShowOnCanvas.gameObject.SetActive(false);
        }

        // Red uses the capitol slots and blue the wildling slots; each array needs at least two
        // entries, index 0 for player one and 1 for player two. Any other team leaves the heroes
        // where they are and plays no camera animation, though names and the UI animation still
        // follow.
        if(winningTeam == Team.red)
        {
            if(playerOne)
            {
                Debug.Log(playerOne.name + " 1 r place in position " + capitolHeroPositions[0].position);
                // Euler angles are copied along with the position, so the hero faces the same way
                // as the slot.
                playerOne.position = capitolHeroPositions[0].position;
                playerOne.eulerAngles = capitolHeroPositions[0].eulerAngles;
            }
            if(playerTwo)
            {
                Debug.Log(playerTwo.name + " 2 r place in position " + capitolHeroPositions[1].position);
                playerTwo.position = capitolHeroPositions[1].position;
                playerTwo.eulerAngles = capitolHeroPositions[1].eulerAngles;
            }

            cameraAnimator.Play("PodiumCameraAnimation");
        }
        else if(winningTeam == Team.blue)
        {
            if(playerOne)
            {
                Debug.Log(playerOne.name + " 1 b place in position " + wildlingHeroPositions[0].position);
                playerOne.position = wildlingHeroPositions[0].position;
                playerOne.eulerAngles = wildlingHeroPositions[0].eulerAngles;
            }
            if(playerTwo)
            {
                Debug.Log(playerTwo.name + " 2 b place in position " + wildlingHeroPositions[1].position);
                playerTwo.position = wildlingHeroPositions[1].position;
                playerTwo.eulerAngles = wildlingHeroPositions[1].eulerAngles;
            }

            cameraAnimator.Play("PodiumWildlingCameraAnimation");
        }

        if(playerOne)
        {
            playerOneName.text = playerOne.GetComponent<Hero>().GetCharacterName();
        }

        if(playerTwo)
        {
            playerTwoName.text = playerTwo.GetComponent<Hero>().GetCharacterName();
        }

        player1 = playerOne;
        player2 = playerTwo;

        canvasAnimator.Play("PodiumUI");
    }

    /// <summary>
    /// Shows the main UI again, hides this screen and restores each character's panel; the heroes
    /// are not moved back from the podium.
    /// </summary>
    public void Reset()
    {
        mainUICanvas.SetActive(true);
        this.gameObject.SetActive(false);
        foreach (Character c in AIPlayerManager.Instance.GetAllCharacters().Values)
        {
            c.ssPanel.ShowOnCanvas.gameObject.SetActive(true);
        }

        player1 = null;
        player2 = null;
    }
}
