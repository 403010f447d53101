/*
 * Handles the menu buttons: loads the level scene, quits, and toggles an authors panel that hides
 * the three buttons while shown. Everything is found by name in Start, while still active, so
 * toggling works on the cached references.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

	GameObject newGameButton;
	GameObject authorsButton;
	GameObject exitButton;

	GameObject authorsMenu;
	bool isAuthors;

	void Start () {
		newGameButton = GameObject.Find("Play");
		authorsButton = GameObject.Find("Authors");
		exitButton = GameObject.Find("Exit");

		authorsMenu = GameObject.Find("AuthorsMenu");
		authorsMenu.SetActive(false);
		isAuthors = false;
	}

	public void StartNewGame () {
		SceneManager.LoadScene("level",LoadSceneMode.Single);
	}
	public void ChangeAuthors () {
		// Each call flips the panel, so a second press restores the buttons.
		isAuthors = !isAuthors;
		authorsMenu.SetActive(isAuthors);
		newGameButton.SetActive(!isAuthors);
		exitButton.SetActive(!isAuthors);
		authorsButton.SetActive(!isAuthors);
	}
	public void Exit () {
		Application.Quit();
	}
}
