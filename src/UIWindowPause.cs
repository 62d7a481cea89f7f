/*
 * Pauses the game with a pause window and steps through frames one at a time. Enabling the window
 * sets Game.paused and IsPause, hides the main game window and can pause music; disabling undoes
 * each of these. TogglePause loads the "[Pause]" scene additively while no main pause has
 * registered itself in Awake, and otherwise shows or hides the registered one. Frame advance
 * expects AdvanceFrameHeld to be called on every frame the button is held; Update treats a frame
 * without that call as a release. With camera sync on, each UpdateCamera call instead grants one
 * advanced frame.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UnityEngine.EventSystems;

public class UIWindowPause : MonoBehaviour {
	public float frameAdvanceSpeed = 0.25f;
	public float cameraSpeed = 1f;
	public static bool FrameAdvance = false;
	public static bool IsPause = false;
	public static UIWindowPause current;
	public bool isThisTheMainPause = false;

	public bool pauseMusic = false;

	int advanceFrameHeld = 0;
	bool advanceFrameCalled;
	bool syncCamera;

	public Canvas canvas;
	public UIWindow[] cameraWindows;


	public void Awake() {
		if (isThisTheMainPause) {
			// Only the instance flagged as main becomes current, so the static getters and
			// TogglePause act on it alone; other instances still set the pause flags when enabled.
			current = this;
		}
	}

	public float LastPause = 0f;
	public static bool CameraUpdated;
	void OnEnable() {
		Debug.Log("enable");
		CameraUpdated = false;
		if (isThisTheMainPause) {
			Game.isMainPaused = true;
		}

		Game.paused = IsPause = true;
		if (UIWindowMainGame.current) {
			UIWindowMainGame.current.Close();
		}

		if (pauseMusic) {
			AudioManager.PauseMusic();
		}
	}

	private void OnDisable() {
		if (isThisTheMainPause) {
			Game.isMainPaused = false;
			Game.disablePause = false;
		}

		Debug.Log("disable");
		Game.paused = IsPause = false;
		if (UIWindowMainGame.current) {
			UIWindowMainGame.current.Show();
		}

		if (pauseMusic) {
			AudioManager.UnpauseMusic();
		}
	}


	public void ToggleSyncCamera() {
		syncCamera = !syncCamera;
	}


	private void Update() {


		// Comparing first means the canvas is assigned only when ShowInterfaceOff has changed, not
		// on every frame.
		if (canvas != null && canvas.enabled != !Game.ShowInterfaceOff) {
			canvas.enabled = !Game.ShowInterfaceOff;
		}

		if (syncCamera) {
			// A camera update since the last frame sets FrameAdvance and returns before the hold
			// handling below.
			if (CameraUpdated) {
				FrameAdvance = true;
				CameraUpdated = false;
				return;
			} else {
				CameraUpdated = false;
			}
		}

        // The advance button was held since the last frame while the flag is set; a frame without
        // it is a release, which resets the count and stops advancing.
        if (advanceFrameCalled) {
			advanceFrameCalled = false;
        } else {
			advanceFrameHeld = 0;
			FrameAdvance = false;
			IsPause = true;
		}



	}

	public static bool CameraWindowEnabled() {
        if (current) {
			foreach (var window in current.cameraWindows) {
				if (window.gameObject.activeInHierarchy) {
					return true;
                }
            }
        }
		return false;
    }

	public static float GetCameraSpeed() {
		if (current) {
			return current.cameraSpeed;
		}
		return 1f;
	}

	public static float GetAdvanceFrameSpeed() {
		if (current) {
			return current.frameAdvanceSpeed;
		}
		return 1f;
	}


    public void AdvanceFrameHeld() {

        // The count sets the stepping rhythm: call 1 (count 0) advances at once, calls 2 to 31
        // (count 1 to 30) do not, and from call 32 onward every call advances.
        if (advanceFrameHeld == 0) {
            FrameAdvance = true;
        }
		else if(advanceFrameHeld > 30) {
			FrameAdvance = true;
        } else {
            FrameAdvance = false;
		}


		advanceFrameHeld ++;
		advanceFrameCalled = true;


	}

	public static bool TogglePause() {
		if (Game.gameOver) {
			return false;
        }
		if (Game.editMode && Game.disablePause) {
			return false;
        }
		// With no registered main pause, a pause already in progress refuses the toggle, so the
		// pause scene is loaded at most once.
		if (current == null) {
			if(IsPause) {
				return false;
            }
			IsPause = true;
			if(!SceneManager.GetSceneByName("[Pause]").isLoaded) {
				SceneManager.LoadScene("[Pause]", LoadSceneMode.Additive);
            }
			return true;
        }

		// LastPause holds the earliest time of the next toggle, so a toggle within half a second
		// of the last one is ignored.
		if(Time.realtimeSinceStartup < current.LastPause) {
			return false;
        }
		current.LastPause = Time.realtimeSinceStartup + .5f;


		if (current.gameObject.activeInHierarchy) {
			IsPause = false;
			current.Close();
		} else {
			IsPause = true;
			current.Show();
		}
		return true;
    }

	public static void UpdateCamera() {
		CameraUpdated = true;
    }


	public void Show() {
		gameObject.SetActive(true);
	}

	public void Close() {
		gameObject.SetActive(false);
		// Closing clears the pause flags at once instead of waiting for OnDisable.
		Game.paused = IsPause = false;
	}
}
