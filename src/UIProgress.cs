/*
 * Race progress bar: checkpoints and the player and opponent markers are placed by interpolating
 * between the start and finish transforms with a 0 to 1 fraction.
 */
using UnityEngine;

public class UIProgress : MonoBehaviour {
    public Transform start;
    public Transform finish;
    public Transform[] checkpoints;

    public Transform player;
    public Transform opponent;
	
    void Start() {
        useGUILayout = false;
    }

    public void Initialize(float[] positions) {
        for (int i = 0; i < checkpoints.Length; ++i) {
            Transform checkpoint = checkpoints[i];
            // Markers beyond the number of given positions are hidden. For example, 5 markers with
            // positions {0.25, 0.5} show only the first two, at a quarter and at half way.
            if (i < positions.Length) {
                checkpoint.position = Vector3.Lerp(start.position, finish.position, positions[i]);
                checkpoint.gameObject.SetActive(true);
            } else {
                checkpoint.gameObject.SetActive(false);
            }
        }
    }

    public void UpdateProgress(float playerProgress, float opponentProgress) {
        player.position = Vector3.Lerp(start.position, finish.position, playerProgress);
        // An opponent progress of exactly 0 hides the opponent marker.
        if (opponentProgress == 0) {
            opponent.gameObject.SetActive(false);
        } else {
            opponent.GetComponent<UIWidget>().color = Color.gray;
            opponent.gameObject.SetActive(true);
            opponent.position = Vector3.Lerp(start.position, finish.position, opponentProgress);
        }
    }
}
