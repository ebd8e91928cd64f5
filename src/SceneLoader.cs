/*
 * Loads the scene named Main as soon as this component wakes.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    
    void Awake()
    {

        
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");

    }

  

    
}
