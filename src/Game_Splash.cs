/*
 * Builds and animates a title splash: a full-screen background and noise layer, a backplate and
 * logo at screen centre, two cogs turning in opposite directions, and three rings that keep
 * growing and fading. Initialise must run before Render: it loads the sprites, places the
 * centre-relative ones through Util.ReScaleDirectionUsingRelativeScale, adds them all to one scene
 * and attaches rotation and fade tables. Render draws the scene every frame and advances the
 * rings, capping each ring's alpha at the background's alpha so the rings fade out along with the
 * rest.
 */
using System.Linq;
using UnityEngine;

public class BelvaZoSplash
{    
    
    public BelvaZoSplash()
    {
    }           
         
    
    public void Initialise()
    {    
        //Do this calc here just in case the res has changed.
        float halfwidth  = (float)Screen.width/2;
        float halfheight = (float)Screen.height/2;
        
        
        //The underlying background
        m_sprBackground.Load("title/background.png", new Vector2(512.0f,386.0f), enums._ORIGIN.Center);
        // Background and noise use fixed 1024x768 layout coordinates, enlarged by 5%.
        m_sprBackground.Size = new Vector2(1024.0f, 768.0f);
        m_sprBackground.Scale = 1.05f;            
 
        
        //The grid noise
        m_sprNoise.Load("title/topnoise.png", new Vector2(512.0f,386.0f), enums._ORIGIN.Center);
        m_sprNoise.Size = new Vector2(1024.0f, 768.0f);
        m_sprNoise.Scale = 1.05f;            
 
        //Offset Based on Relative Screen Centre. Remove all calc and the positions are ruined!
        Vector2 offset;

        Vector2 centre = new Vector2(halfwidth, halfheight);
        
        
        m_sprBackPlate.Load("title/backplate.png", new Vector2(halfwidth-3.0f, halfheight-3.0f),enums._ORIGIN.Center);
        m_sprLogo.Load("title/logo.png", new Vector2(halfwidth, halfheight),enums._ORIGIN.Center);
        
        m_sprInnerCog.Load("title/innercog.png", new Vector2(halfwidth+10.0f, halfheight-95.0f),enums._ORIGIN.Center); 
        m_sprTopCog.Load("title/topcog.png", new Vector2(halfwidth+10.0f, halfheight-95.0f),enums._ORIGIN.Center);   
        // The cog offset from the centre, (+10, -95), is rescaled and added back to the centre,
        // replacing the position given to Load; both cogs share this point so they overlap.
        offset = new Vector2(halfwidth+10.0f, halfheight-95.0f) - centre;
        m_sprInnerCog.Position=centre + Util.ReScaleDirectionUsingRelativeScale(offset);
        m_sprTopCog.Position=centre + Util.ReScaleDirectionUsingRelativeScale(offset);

        //DIsable Scaling From 960... (Breaks The Positions!)
        m_sprBackPlate.IgnoreScalingCalc = true;
        m_sprBackPlate.LockAspectRatio = true;
        
        m_sprLogo.IgnoreScalingCalc = true;
        m_sprLogo.LockAspectRatio = true;
        
        m_sprInnerCog.IgnoreScalingCalc = true;
        m_sprInnerCog.LockAspectRatio = true;

        m_sprTopCog.IgnoreScalingCalc = true;
        m_sprTopCog.LockAspectRatio = true;        

        //The orbitting floaty rings
        m_sprRing1.Load("title/transmitcircle.png", new Vector2(halfwidth+108.0f, halfheight-200.0f),enums._ORIGIN.Center);
        m_sprRing1.Scale = m_RingScale1;
        // All three rings share the offset (+108, -200) and start at scales 0, 0.75 and 1.5, a
        // third of the 2.25 cycle apart, so they grow in even succession.
        offset = new Vector2(halfwidth+108.0f, halfheight-200.0f) - centre;
        m_sprRing1.Position=centre + Util.ReScaleDirectionUsingRelativeScale(offset);
        m_sprRing2.Load("title/transmitcircle.png", new Vector2(halfwidth+108.0f, halfheight-200.0f),enums._ORIGIN.Center);
        m_sprRing2.Scale = m_RingScale2;
        m_sprRing2.Position=centre + Util.ReScaleDirectionUsingRelativeScale(offset);
        m_sprRing3.Load("title/transmitcircle.png", new Vector2(halfwidth+108.0f, halfheight-200.0f),enums._ORIGIN.Center);
        m_sprRing3.Scale = m_RingScale3;
        m_sprRing3.Position=centre + Util.ReScaleDirectionUsingRelativeScale(offset);

        //Override to above scaled code above
        m_sprRing1.IgnoreScalingCalc = true; //Ensure it can be redefined... Raw values set above
        m_sprRing1.LockAspectRatio = true;
        m_sprRing2.IgnoreScalingCalc = true; //Ensure it can be redefined... Raw values set above
        m_sprRing2.LockAspectRatio = true;
        m_sprRing3.IgnoreScalingCalc = true; //Ensure it can be redefined... Raw values set above
        m_sprRing3.LockAspectRatio = true;              

        //Load Up
        m_Splash.Add(m_sprBackground);
        m_Splash.Add(m_sprBackPlate);
        m_Splash.Add(m_sprInnerCog);
        m_Splash.Add(m_sprTopCog);
        m_Splash.Add(m_sprLogo);
        m_Splash.Add(m_sprNoise);
        m_Splash.Add(m_sprRing1);
        m_Splash.Add(m_sprRing2);
        m_Splash.Add(m_sprRing3);        
        
        //Rotation
        Graph.CLinear table1 = new Graph.CLinear();
        // The inner cog turns a full 360 degrees every 10000 time units in a loop; the top cog
        // turns the other way over 15000.
        table1.Add(new Vector4(0.0f,0.0f,0.0f,0.0f), 0.0);
        table1.Add(new Vector4(360.0f,0.0f,0.0f,0.0f), 10000.0);
        table1.Loopable = true;
        m_sprInnerCog.Add(enums._TRANSFORM.Rotation, table1);
        
        Graph.CLinear table2 = new Graph.CLinear();
        table2.Add(new Vector4(0.0f,0.0f,0.0f,0.0f), 0.0);
        table2.Add(new Vector4(-360.0f,0.0f,0.0f,0.0f), 15000.0);
        table2.Loopable = true;
        m_sprTopCog.Add(enums._TRANSFORM.Rotation, table2);

        //Fade Ring Lookup Table
        fadeTable.Add(new Vector4(0.0f,0.0f,0.0f,0.0f), 0.0);
        fadeTable.Add(new Vector4(0.5f,0.0f,0.0f,0.0f), 800.0);
        fadeTable.Add(new Vector4(0.5f,0.0f,0.0f,0.0f), 1600.0);
        fadeTable.Add(new Vector4(0.0f,0.0f,0.0f,0.0f), 2250.0);         
        fadeTable.CalculatePercentages();                

        //Fade Lookup Table
        AddFade(m_sprBackground);
        AddFade(m_sprBackPlate);                
        AddFade(m_sprInnerCog);
        AddFade(m_sprTopCog);
        AddFade(m_sprLogo);
        AddFade(m_sprNoise);        
    }
    
    /// <summary>
    /// Keeps alpha at 0.5 until time 4000, fades it to 0 by 4500, then removes the table. The rings
    /// get no such table and follow the background through the cap in Render.
    /// </summary>
    void AddFade(Sprite _sprite)
    {    
        Graph.CLinear table = new Graph.CLinear();
        table.Add(new Vector4(0.5f,0.0f,0.0f,0.0f), 0.0);
        table.Add(new Vector4(0.5f,0.0f,0.0f,0.0f), 4000.0);
        table.Add(new Vector4(0.0f,0.0f,0.0f,0.0f), 4500.0);
        table.Loopable = false;
        table.DeleteWhenFinished = true;
        _sprite.Add(enums._TRANSFORM.Fade, table);                        
    }

    public void Render()
    {
        // Ring scale grows by the frame tick, so each ring cycle lasts 2.25 FrameTick units.
        float delta = Game.m_pInstance.FrameTick;
        m_Splash.Render();  
          
        //Scale up
        m_RingScale1+=delta;
        // On wrapping the scale goes straight to 0, dropping any overshoot past 2.25.
        if(m_RingScale1 >= 2.25f)
        {
            m_RingScale1=0.0f;
        }
        
        m_RingScale2+=delta;
        if(m_RingScale2 >= 2.25f)
        {
            m_RingScale2=0.0f;
        }       
        m_RingScale3+=delta;
        if(m_RingScale3 >= 2.25f)
        {
            m_RingScale3=0.0f;
        }
        m_sprRing1.Scale = m_RingScale1;
        m_sprRing2.Scale = m_RingScale2;
        m_sprRing3.Scale = m_RingScale3;
        
        //Fade
        float value = m_sprBackground.Alpha;
        Vector4 vec;
        vec = new Vector4();
        // The sample point is the scale divided by 2.25, so a scale of 1.125 samples halfway
        // through the table.
        fadeTable.GetValueAtPercent((1.0f/2.25f)*m_RingScale1, ref vec);
        m_sprRing1.Alpha = vec.x;
        // Capping at the background's alpha keeps the rings no brighter than the background while
        // its fade runs.
        if(m_sprRing1.Alpha >= value)
        {
            m_sprRing1.Alpha = value;
        }
        
        fadeTable.GetValueAtPercent((1.0f/2.25f)*m_RingScale2, ref vec);
        m_sprRing2.Alpha = vec.x;
        if(m_sprRing2.Alpha >= value)
        {
            m_sprRing2.Alpha = value;
        }        
        
        fadeTable.GetValueAtPercent((1.0f/2.25f)*m_RingScale3, ref vec);
        m_sprRing3.Alpha = vec.x;
        if(m_sprRing3.Alpha >= value)
        {
            m_sprRing3.Alpha = value;
        }        
    }
    
    private Scene2D m_Splash = new Scene2D();
    private Sprite m_sprBackground = new Sprite();
    private Sprite m_sprNoise = new Sprite();    
    private Sprite m_sprBackPlate = new Sprite();
    private Sprite m_sprLogo = new Sprite();
    private Sprite m_sprInnerCog = new Sprite();
    private Sprite m_sprTopCog = new Sprite();
    private Sprite m_sprRing1 = new Sprite();
    private Sprite m_sprRing2 = new Sprite();
    private Sprite m_sprRing3 = new Sprite();
    
    private float m_RingScale1;
    private float m_RingScale2 = 0.75f;
    private float m_RingScale3 = 1.5f;
    
    private Graph.CLinear fadeTable = new Graph.CLinear();    
}
