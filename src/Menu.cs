/*
 * Drives the main menu. On first launch it seeds the persisted settings, then copies each stored
 * toggle (sound, music, haptics, joystick control) onto its button graphics and onto the audio,
 * haptic and player-control objects. A setting counts as on when its key exists in the ES2 store
 * and off when the key is absent. Each toggle method deletes or saves that key, then repeats the
 * same visual and runtime changes that Start applies. Start must run before any toggle, because it
 * fills _speakers, which the toggles and btnSound index into.
 */
using UnityEngine;

using UnityEngine.UI;
public class menu : MonoBehaviour
{
  public GameObject menuPanel;
  public GameObject gamePanel;
  public GameObject revivePanel;
  public GameObject gameoverPanel;
  public GameObject settingPanel;
  public GameObject shopPanel;
  public GameObject soundBtn;
  public GameObject musicBtn;
  public GameObject hapticBtn;

  public GameObject[] gameControlVisuals;
  public GameObject controlBtn;
  public gameManager gameManagerScript;
  public BasicJoystick basicJoystickScript;

  public AudioClip[] btnSfx;
  /// <summary>
  /// Every AudioSource on the background-music object. Index 0 plays button clicks and indexes 1 to
  /// 3 carry music, so that object needs at least four sources.
  /// </summary>
  AudioSource[] _speakers;
  void Start ()
  {
    _speakers = bgmusic.instance.gameObject.GetComponents<AudioSource> ();
    // The marker key exists only after the first launch, so on a fresh install all four settings
    // are saved as on. Later, a toggle that deleted a key is not undone here, because the marker
    // key stays.
    if (!ES2.Exists ("firstTime")) {
      ES2.Save ("done", "firstTime");
      ES2.Save ("on", "sound");
      ES2.Save ("on", "music");
      ES2.Save ("on", "haptic");
      ES2.Save ("on", "joystick");
    }
    // Child 0 of each toggle button is the on-state graphic and child 1 is the off-state graphic,
    // and exactly one of them is shown.
    if (!ES2.Exists ("sound")) {
      soundBtn.transform.GetChild (0).gameObject.SetActive (false);
      soundBtn.transform.GetChild (1).gameObject.SetActive (true);
      // Muting works through the global listener volume, so it silences button clicks as well as
      // music.
      AudioListener.volume = 0f;
    } else {
      soundBtn.transform.GetChild (0).gameObject.SetActive (true);
      soundBtn.transform.GetChild (1).gameObject.SetActive (false);
      AudioListener.volume = 1f;
    }
    if (!ES2.Exists ("music")) {
      musicBtn.transform.GetChild (0).gameObject.SetActive (false);
      musicBtn.transform.GetChild (1).gameObject.SetActive (true);
      // Only the music sources 1 to 3 are disabled; source 0 stays enabled for button clicks.
      _speakers[1].enabled = false;
      _speakers[2].enabled = false;
      _speakers[3].enabled = false;
    } else {
      musicBtn.transform.GetChild (0).gameObject.SetActive (true);
      musicBtn.transform.GetChild (1).gameObject.SetActive (false);
      _speakers[1].enabled = true;
      _speakers[2].enabled = true;
      _speakers[3].enabled = true;
    }
    if (!ES2.Exists ("haptic")) {
      hapticBtn.transform.GetChild (0).gameObject.SetActive (false);
      hapticBtn.transform.GetChild (1).gameObject.SetActive (true);
      iOSHapticController.instance.toggle = false;
    } else {
      hapticBtn.transform.GetChild (0).gameObject.SetActive (true);
      hapticBtn.transform.GetChild (1).gameObject.SetActive (false);
      iOSHapticController.instance.toggle = true;
    }
    // With no joystick key, the other control scheme is used. Child 0's button becomes clickable
    // so the user can switch, and the visuals at index 0 are shown.
    if (!ES2.Exists ("joystick")) {
      controlBtn.transform.GetChild (0).GetComponent<Button> ().interactable = true;
      controlBtn.transform.GetChild (1).GetComponent<Button> ().interactable = false;
      controlBtn.transform.GetChild (0).GetChild (1).gameObject.SetActive (true);
      controlBtn.transform.GetChild (1).GetChild (1).gameObject.SetActive (false);
      gameControlVisuals [0].SetActive (true);
      gameControlVisuals [1].SetActive (false);
      gameManagerScript.player.GetComponent<playerMovement> ().usingJoystick = false;
    } else {
      controlBtn.transform.GetChild (0).GetComponent<Button> ().interactable = false;
      controlBtn.transform.GetChild (1).GetComponent<Button> ().interactable = true;
      controlBtn.transform.GetChild (0).GetChild (1).gameObject.SetActive (false);
      controlBtn.transform.GetChild (1).GetChild (1).gameObject.SetActive (true);
      gameControlVisuals [0].SetActive (false);
      gameControlVisuals [1].SetActive (true);
      gameManagerScript.playerMovementScript.usingJoystick = true;
      gameManagerScript.joyStickScript.enabled = true;
      foreach (GameObject go in gameManagerScript.joystickController) {
        go.SetActive (true);
      }
      // The menu panel's background image is hidden while the joystick scheme is active, and
      // control() turns it back on when switching away.
      menuPanel.GetComponent<Image> ().enabled = false;
    }
  }

  // Update is called once per frame
  void Update ()
  {

  }
  public void showGame ()
  {
    menuPanel.SetActive (false);
    gamePanel.SetActive (true);
    // The panels are swapped before the game manager starts play, and a medium haptic pulse
    // follows.
    gameManagerScript.startGame ();
    iOSHapticController.instance.TriggerImpactMedium ();
  }

  public void openShop ()
  {
    // Loads the scene by build index 1, so reordering the build scene list changes which scene
    // opens.
    UnityEngine.SceneManagement.SceneManager.LoadScene (1);
  }
  public void showSettings ()
  {
    // Each press flips the settings panel between shown and hidden.
    if (settingPanel.activeSelf) {
      settingPanel.SetActive (false);
    } else {
      settingPanel.SetActive (true);
    }
  }
  /// <summary>
  /// Toggles sound by key presence: an existing key means sound was on, so the key is deleted and
  /// the listener is muted; otherwise the key is saved and the volume is restored. The click plays
  /// after the volume change, so turning sound off plays clip 1 at zero volume.
  /// </summary>
  public void sound ()
  {
    if (ES2.Exists ("sound")) {
      ES2.Delete ("sound");
      soundBtn.transform.GetChild (0).gameObject.SetActive (false);
      soundBtn.transform.GetChild (1).gameObject.SetActive (true);
      AudioListener.volume = 0f;
      btnSound (1);
    } else {
      ES2.Save ("on", "sound");
      soundBtn.transform.GetChild (0).gameObject.SetActive (true);
      soundBtn.transform.GetChild (1).gameObject.SetActive (false);
      AudioListener.volume = 1f;
      btnSound (0);
    }
  }
  /// <summary>
  /// Same key-presence toggle as sound(), but it enables or disables only music sources 1 to 3.
  /// </summary>
  public void music ()
  {
    if (ES2.Exists ("music")) {
      ES2.Delete ("music");
      musicBtn.transform.GetChild (0).gameObject.SetActive (false);
      musicBtn.transform.GetChild (1).gameObject.SetActive (true);
      _speakers[1].enabled = false;
      _speakers[2].enabled = false;
      _speakers[3].enabled = false;
      btnSound (1);
    } else {
      ES2.Save ("on", "music");
      musicBtn.transform.GetChild (0).gameObject.SetActive (true);
      musicBtn.transform.GetChild (1).gameObject.SetActive (false);
      _speakers[1].enabled = true;
      _speakers[2].enabled = true;
      _speakers[3].enabled = true;
      btnSound (0);
    }
  }

  public void haptic ()
  {
    if (ES2.Exists ("haptic")) {
      ES2.Delete ("haptic");
      hapticBtn.transform.GetChild (0).gameObject.SetActive (false);
      hapticBtn.transform.GetChild (1).gameObject.SetActive (true);
      iOSHapticController.instance.toggle = false;
      btnSound (1);
    } else {
      ES2.Save ("on", "haptic");
      hapticBtn.transform.GetChild (0).gameObject.SetActive (true);
      hapticBtn.transform.GetChild (1).gameObject.SetActive (false);
      iOSHapticController.instance.toggle = true;
      // A light pulse fires only when enabling, after the toggle has been set to true.
      iOSHapticController.instance.TriggerImpactLight ();
      btnSound (0);
    }
  }
  /// <summary>
  /// Switches the control scheme, mirroring Start's joystick branches, and also enables or disables
  /// the joystick script and every object in joystickController. The two child buttons work as a
  /// pair: the active scheme's button is not interactable, so only the other scheme can be picked.
  /// </summary>
  public void control ()
  {
    if (ES2.Exists ("joystick")) {
      ES2.Delete ("joystick");
      controlBtn.transform.GetChild (0).GetComponent<Button> ().interactable = true;
      controlBtn.transform.GetChild (1).GetComponent<Button> ().interactable = false;

      controlBtn.transform.GetChild (0).GetChild (1).gameObject.SetActive (true);
      controlBtn.transform.GetChild (1).GetChild (1).gameObject.SetActive (false);
      gameControlVisuals [0].SetActive (true);
      gameControlVisuals [1].SetActive (false);
      gameManagerScript.player.GetComponent<playerMovement> ().usingJoystick = false;
      gameManagerScript.joyStickScript.enabled = false;
      foreach (GameObject go in gameManagerScript.joystickController) {
        go.SetActive (false);
      }
      menuPanel.GetComponent<Image> ().enabled = true;
      btnSound (1);
    } else {
      ES2.Save ("on", "joystick");
      controlBtn.transform.GetChild (0).GetComponent<Button> ().interactable = false;
      controlBtn.transform.GetChild (1).GetComponent<Button> ().interactable = true;

      controlBtn.transform.GetChild (0).GetChild (1).gameObject.SetActive (false);
      controlBtn.transform.GetChild (1).GetChild (1).gameObject.SetActive (true);
      gameControlVisuals [0].SetActive (false);
      gameControlVisuals [1].SetActive (true);
      gameManagerScript.player.GetComponent<playerMovement> ().usingJoystick = true;
      gameManagerScript.joyStickScript.enabled = true;
      foreach (GameObject go in gameManagerScript.joystickController) {
        go.SetActive (true);
      }
      menuPanel.GetComponent<Image> ().enabled = false;
      btnSound (0);
    }

  }
  /// <summary>
  /// Plays a one-shot click on speaker 0. The toggles pass 0 when turning something on and 1 when
  /// turning it off, and any index other than 0, 1 or 2 plays nothing.
  /// </summary>
  public void btnSound (int index)
  {
    switch (index) {
      case 0:
        _speakers [0].PlayOneShot (btnSfx [0]);
        break;
      case 1:
        _speakers [0].PlayOneShot (btnSfx [1]);
        break;
      case 2:
        _speakers [0].PlayOneShot (btnSfx [2]);
        break;
    }
  }
  public void buttonScaleUp (GameObject btn)
  {
    btn.transform.localScale = new Vector3 (1f, 1f, 1f);
  }
  /// <summary>
  /// Shrinks the button to 85% of its size for a pressed look; buttonScaleUp restores it to scale
  /// 1.
  /// </summary>
  public void buttonScaleDown (GameObject btn)
  {
    btn.transform.localScale = new Vector3 (.85f, .85f, .85f);
  }
  public void gameLink (int i)
  {
    // Index 0 opens one store page, and any other value opens the other.
    if (i == 0) {
      //bitcoin
      Application.OpenURL ("https://play.google.com/store/apps/details?id=com.telbetor.bitcoin");
    } else {
      //wave
      Application.OpenURL ("https://play.google.com/store/apps/details?id=com.telbetor.wave");
    }
  }
}
