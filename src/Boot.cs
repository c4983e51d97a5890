/*
 * Routes startup: it stores the scene to open under the PlayerPrefsManager key "MenuToLoad", then
 * loads either MenuEntryScene or SplashScene.
 */
using UnityEngine;

public sealed class Boot : MonoBehaviour {
  public bool instantPlay;
  public TextAsset instantPlayLayer = null;
  public string sceneToLoad = "HomeScene";

  void Start() {
    PlayerPrefsManager playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();

    // When a layer asset is set, it becomes the level's only layer and the game goes to GameScene
    // through MenuEntryScene, skipping the splash whatever SkipIntro holds.
    if (instantPlayLayer) {
      MenuSettingsScript menuSettings = GameObject.Find("MenuSettings").GetComponent<MenuSettingsScript>();
      menuSettings.LevelInfo.Layers = new TextAsset[1];
      menuSettings.LevelInfo.Layers[0] = instantPlayLayer;
      playerPrefsManager.SetString("MenuToLoad", "GameScene");
      Application.LoadLevel("MenuEntryScene");
    } else {
      playerPrefsManager.SetString("MenuToLoad", sceneToLoad);
      // Only a stored value of exactly 1 skips the splash; any other value shows SplashScene.
      bool skipIntro = playerPrefsManager.GetInt("SkipIntro") == 1;
      if (skipIntro) {
        Application.LoadLevel("MenuEntryScene");
      } else {
        Application.LoadLevel("SplashScene");
      }
    }
  }
}
