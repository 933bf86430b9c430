/*
 * Wraps the scene's "Main Camera": Initialise finds it and clears it to black, and Colour later
 * replaces that background colour.
 */
using UnityEngine;

public class Game_Camera
{
    private Camera m_pCamera;
    
    public Game_Camera()
    {
    }
    
    public void Initialise()
    {
        m_pCamera = GameObject.Find("Main Camera").camera;
        m_pCamera.backgroundColor = new Color(0.0f,0.0f,0.0f);
    }

    public void Colour(UnityEngine.Color colour)
    {
        m_pCamera.backgroundColor = colour;
    }
    
    public void Process()
    {
    }
}
