/*
 * Unity component whose Start and Update callbacks contain no statements.
 */
using Cinemachine;
using UnityEngine;

public class CameraFinder : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
