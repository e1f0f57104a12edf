using UnityEngine;
using UnityEngine.SceneManagement;

public class StartAusMenu : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Pressing F1 on the menu loads the first level.
        if (Input.GetKey(KeyCode.F1))
        {
            SceneManager.LoadScene("Level1");
        }
    }
}
