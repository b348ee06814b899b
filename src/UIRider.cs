/*
 * Keeps the shown rider model in step with the chosen character. It applies GSApp.Character at
 * start and listens for CharacterConfigChanged only while enabled.
 */
using UnityEngine;

public class UIRider : MonoBehaviour {
    public GSCharacter character;
    public Transform bikeHolder;

    void Start() {
        OnCharacterChange(GSApp.Character);
    }

    void OnEnable() {
        Messenger<string>.AddListener("CharacterConfigChanged",OnCharacterChange);
    }

    void OnDisable() {
        Messenger<string>.RemoveListener("CharacterConfigChanged",OnCharacterChange);
    }

    public void OnCharacterChange(string newCharacter) {

        character.Config = newCharacter;
    }
}
