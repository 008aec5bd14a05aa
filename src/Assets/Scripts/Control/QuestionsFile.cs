using UnityEngine;

public class QuestionsFile : MonoBehaviour {

    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }
}
