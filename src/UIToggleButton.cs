/*
 * On/off button bound to one UserPrefs option. Awake loads the saved value and picks the matching
 * sprite; each toggle flips the state, updates the sprite, logs an analytics event and saves the
 * new value.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class UIToggleButton : MonoBehaviour {

    public UserPrefs.Options Option;
    public UISlicedSprite Sprite;
    public string SpriteNameTrue;
    public string SpriteNameFalse;
    
    private bool state;

    public bool State {
        get { return state; }
    }

    private void Awake() {

        GetSavedState();
        UpdateSpriteImage();
    }

    public void OnToggleChange() {
        state = !state;
        UpdateSpriteImage();
        GALocal.OptionsEvent(Option.ToString(),state);
        UserPrefs.Set(Option,state);
    }

    private void GetSavedState() {
        state = UserPrefs.Get(Option);
    }

    private void UpdateSpriteImage() {
        if (state) {
            Sprite.spriteName = SpriteNameTrue;
        } else {
            Sprite.spriteName = SpriteNameFalse;
        }
    }
}
