/*
 * On-screen keyboard for typing a name into the high score table. Initialise reads the "keyboard"
 * XML resource into pages of keys, each with a sprite, a hidden highlight sprite and a click area,
 * and prepares the name font. ShowPage picks the active page and, when clearing, makes room in the
 * score table and fixes which row is being edited. Render draws the table, background and page,
 * then tests every active touch against the keys and hands a hit to CheckClick, which switches
 * pages, edits the name, or on RETURN saves and returns to the title screen. Every edit is written
 * straight into the score row at NamePositionID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;


public class Game_Keyboard
{
    /* ========================================================================================================================= */   
    /* SYMBOL */    
    public class Symbol
    {
       
        public string Character
        { 
            get{return m_Charater;} 
            set{m_Charater=value;} 
        }       
        
        public string Resource
        { 
            get{return m_Resource;} 
            set{m_Resource=value;} 
        }
        
        public string HighlightResource
        { 
            get{return m_HighlightResource;} 
            set{m_HighlightResource=value;} 
        }
        
        public Vector2 Position
        { 
            get{return m_Position;} 
            set{m_Position=value;} 
        }
        
        public HotSpot ClickArea
        { 
            get{return m_ClickArea;} 
            set{m_ClickArea=value;} 
        }        
        
        public Sprite Graphic
        { 
            get{return m_Graphic;} 
        }        
        
        public Sprite Highlight
        { 
            get{return m_Highlight;} 
        }
        
        /// <summary>
        /// Resource, HighlightResource and Position must be set before this call. The highlight is
        /// placed one unit lower on both axes than the graphic and starts fully transparent, until
        /// AddHighlight fades it in.
        /// </summary>
        public void InitialiseSymbol()
        {
            Graphic.Load(Resource, Position, enums._ORIGIN.Center);
            Vector2 pos = Position;
            pos.x--;
            pos.y--;
            Highlight.Load(HighlightResource, pos, enums._ORIGIN.Center);   
            Highlight.Alpha = 0.0f;    
        }
        
        private Vector2 m_Position;
        private string m_Charater = string.Empty;
        private string m_Resource = string.Empty;
        private string m_HighlightResource = string.Empty;
        private HotSpot m_ClickArea = new HotSpot();        
        private Sprite m_Graphic = new Sprite();        
        private Sprite m_Highlight = new Sprite();
    }
    
    
    /* ========================================================================================================================= */
    /* PAGE */    
    public class Page
    {
        public bool Visible
        {
            get{return(m_Visible);}
            set{m_Visible=value;}
        }
        
        public string Name
        {
            get{return(m_Name);}
            set{m_Name=value;}
        }
        
        public List<Symbol> Symbols
        {   
            get{return(m_Symbols);}
        }
        
        public Scene2D Scene
        {
            get{return(m_Scene);}
        }
        
        
        
        private bool m_Visible;        
        private string m_Name = string.Empty;
        private List<Symbol> m_Symbols = new List<Symbol>();
        private Scene2D m_Scene = new Scene2D();
    }    
    
    
    /* ========================================================================================================================= */
    /* CHARACTER */    

    
    public string StartPage
    {
        get{return(m_StartPage);}
        set{m_StartPage=value;}
    }
    
    public List<Page> Pages
    {
        get{return(m_Page);}
    }
    
    public Page ActivePage
    {
        get{return(m_ActivePage);}
        set{m_ActivePage=value;}
    }
    
    public float ClickTimer
    {
        get{return(m_ClickTimer);}
        set{m_ClickTimer=value;}
    }
    
    public string UserName
    {
        get{return(m_UserName);}
        set{m_UserName=value;}
    }
    
    public int NamePositionID
    {
        get{return(m_NamePositionID);}
        set{m_NamePositionID=value;}
    }
        
    public LargeBitmapFont FontName
    {
        get{return(m_fntName);}
    }
        
    /// <summary>
    /// Expects a root Settings element whose Data child holds startpage and background attributes;
    /// a missing element or attribute throws when its value is read. Every child of Settings whose
    /// name contains "page", in any case, becomes a page named by its type attribute.
    /// </summary>
    public void Initialise(Game_HighScore _highscore)
    {
        m_pHighScorePtr=_highscore;
        m_pHighScorePtr.DisableBackButton = true;
        TextAsset asset = (TextAsset)Resources.Load("keyboard", typeof(TextAsset));
        MemoryStream ms = new MemoryStream(asset.bytes);
        XmlTextReader reader = new XmlTextReader(ms);
        XmlDocument xml = new XmlDocument();                
        xml.Load(reader);
        XmlNode headnode = xml.SelectSingleNode("Settings");        
        XmlNode nodedata = headnode.SelectSingleNode("Data");
        StartPage = nodedata.Attributes["startpage"].Value;
        m_sprBackground.Load(nodedata.Attributes["background"].Value, new Vector2(512.0f, 524.0f), enums._ORIGIN.Center);
        foreach(XmlNode node in headnode.ChildNodes)
        {
            if(node.Name.IndexOf("page", StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                Page page = new Page();
                page.Name = node.Attributes["type"].Value;
                ReadSymbols(page, node);
                Pages.Add(page);
            }
        }
        
        reader.Close();
        ms.Close();
        // The name text is centred at (512, 368) and redrawn from UserName whenever the name
        // changes.
        FontName.InitialiseFromXml("Textures/font_typewriter");
        FontName.ScaleWidth = 0.8f;
        FontName.ScaleHeight = 0.8f;
        FontName.Padding = -12.0f;
        FontName.Position = new Vector2(512.0f, 368.0f);
        FontName.Text(UserName);
        FontName.Alignment = LargeBitmapFont._Alignment.CENTER;
    }
       
    /// <summary>
    /// Only children whose name contains "key" become symbols, and each needs symbol, resource,
    /// highlight, position and clickarea attributes. The graphic is added to the page scene before
    /// its highlight.
    /// </summary>
    private void ReadSymbols(Page _page, XmlNode _pagenode)
    {
        foreach(XmlNode node in _pagenode.ChildNodes)
        {
            if(node.Name.IndexOf("key", StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                Symbol sym = new Symbol();
                sym.Character = node.Attributes["symbol"].Value;    
                sym.Resource = node.Attributes["resource"].Value;
                sym.HighlightResource = node.Attributes["highlight"].Value;                        
                sym.Position = Util.Parse2(node.Attributes["position"].Value);            
                sym.ClickArea.AddArea(Util.ParseRect(node.Attributes["clickarea"].Value)); 
                sym.InitialiseSymbol();
                _page.Scene.Add(sym.Graphic);   
                _page.Scene.Add(sym.Highlight);
                _page.Symbols.Add(sym);
            }
        }
    }
    
    
    /// <summary>
    /// Picks the first page whose name contains _name, ignoring case; if nothing matches, the
    /// previous active page is kept. With _clear, the name is emptied, scores are scrolled up from
    /// _movetoposition, and the edited row becomes 9 - _movetoposition, so 3 gives row 6.
    /// Page-switch keys pass _clear=false so the typed name and row survive.
    /// </summary>
    public void ShowPage(string _name, int _movetoposition, bool _clear=true)
    {
        foreach(Page page in m_Page)
        {               
            if(page.Name.IndexOf(_name, StringComparison.InvariantCultureIgnoreCase)!=-1)
            {   
                ActivePage = page;
                break;
            }
        }
        
        if(_clear)
        {
            UserName=string.Empty;          
            Game.m_pInstance.Title.HighScore.ScrollScoresUp(_movetoposition);
            NamePositionID = 9-_movetoposition;
        }
        
        FontName.Text(UserName);    
        Game.m_pInstance.State = Game._STATE.KeyboardEntry;
        Game.m_pInstance.Title.HighScore.UpdateRankImages();
    }
        
    public void Render()
    {
        if(ActivePage != null)
        {           
            
            if(m_pHighScorePtr != null)
            {
                m_pHighScorePtr.Render();
            }
            
            m_sprBackground.Render();
            ActivePage.Scene.Render();            
        }
        
        // Counts down by the frame tick and can go below zero, which still allows clicks.
        if(ClickTimer > 0.0f)
        {
            ClickTimer-=Game.m_pInstance.FrameTick;
        }
                    
        Game_Controller.CTouch touch = null;
        // TouchData(i) returns the i-th active slot. ActivePage is read here even when the drawing
        // branch above was skipped, so a page must have been shown before Render runs.
        for(int i=0; i<Game.m_pInstance.GameController.HowManyTouches(); i++)
        {           
            touch = Game.m_pInstance.GameController.TouchData(i);
            foreach(Symbol key in ActivePage.Symbols)
            {               
                // CheckClick resets ClickTimer to 0.2, so after one hit every remaining check in
                // this frame fails: at most one key registers per 0.2 of FrameTick time. Check
                // runs before the timer test.
                if(key.ClickArea.Check(touch.m_vPosition.x, touch.m_vPosition.y, true) && ClickTimer <= 0.0f)
                {
                    CheckClick(key);
                }
            }             
        }   
        
        FontName.Render();
    }
    
    private void CheckClick(Symbol _symbol)
    {
        // Only the lookup uses upper case; the default case appends Character exactly as written.
        string code = _symbol.Character.ToUpper();
        switch(code)
        {
            case "NUMBERSLEFT":
            case "NUMBERSRIGHT":
                ShowPage("numbers", 0, false);
                break;
                
            case "LEFTSYMBOLS":
            case "RIGHTSYMBOLS":
                ShowPage("symbol", 0, false);
                break;
                
            case "ABCLEFT":
            case "ABCRIGHT":
                ShowPage("letters", 0, false);
                break;

            case "DELETE":
                // Drops the last character, or empties the name when at most one is left: "AB"
                // gives len 1 and becomes "A", and "A" gives len 0 and becomes empty.
                int len = UserName.Length-1;
                if(len > 0)
                {
                    UserName = UserName.Substring(0, len);
                }
                else
                {
                    len = 0;
                    UserName=string.Empty;
                }
                FontName.Text(UserName);
                AddHighlight(_symbol);
                break;
            
            case "RETURN":
                // Goes back to title state 1, scrolls the scores back down, saves them, and swaps
                // the title music for the looping titleScore clip.
                Game.m_pInstance.Title.State = 1;                
                Game.m_pInstance.State = Game._STATE.TitleScreen;
                m_pHighScorePtr.ScrollScoresDown();
                m_pHighScorePtr.Save();
                m_pHighScorePtr.EnabledPlayAgainButton = true;  
                
                //Change the music.
				Game.m_pInstance.Title.AudioSrc.audio.Stop();
				Game.m_pInstance.Title.MusicClip = Resources.Load("Audio/themes/titleScore", typeof(AudioClip)) as AudioClip;
				Game.m_pInstance.Title.AudioSrc =  GameObject.Find("Audio");
				Game.m_pInstance.Title.AudioSrc.audio.clip	= Game.m_pInstance.Title.MusicClip;
				Game.m_pInstance.Title.AudioSrc.audio.Play();
				Game.m_pInstance.Title.AudioSrc.audio.loop 	= true;
                break;
            
            // These named keys each stand for one literal character: a space, an ampersand,
            // slashes and angle brackets.
            case "SPACE":
                AddSymbol(" ", _symbol);
                break;
            
            case "AND":
                AddSymbol("&", _symbol);
                break;
            
            case "FORWARDSLASH":
                AddSymbol("/", _symbol);
                break;
            
            case "BACKSLASH":
                AddSymbol("\\", _symbol);
                break;
            
            case "LESSTHAN":
                AddSymbol("<", _symbol);
                break;
            
            case "GREATERTHAN":
                AddSymbol(">", _symbol);
                break;

            default:
                AddSymbol(_symbol.Character, _symbol);
                break;
        }   
        
        // Set after every key, page switches included, to space out the next accepted press.
        ClickTimer = 0.2f;
    }
    
    private void AddSymbol(string _char, Symbol _symbol)
    {
        // Names are capped at 20 characters; a key pressed at the cap is ignored and gets no
        // highlight.
        if(UserName.Length < 20 && _symbol != null)
        {
            UserName+=_char;
            FontName.Text(UserName);              
            AddHighlight(_symbol);
        }
    }
    
    private void AddHighlight(Symbol _symbol)
    {
        // Highlight alpha rises to 0.35 at time key 50 and returns to 0 at 300; older animations
        // are deleted first, so repeated presses restart the flash.
        Graph.CLinear table = new Graph.CLinear();
        table.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f), 0.0);
        table.Add(new Vector4(0.35f, 0.0f, 0.0f, 0.0f), 50.0);
        table.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f), 300.0);
        table.DeleteWhenFinished=true;
        table.Loopable = false;
        _symbol.Highlight.DeleteAnims();
        _symbol.Highlight.Add(enums._TRANSFORM.Fade, table);   
        
        //Update
        List<Game_HighScore.HighScoreData> data = m_pHighScorePtr.HighScoreDataPtr;
        data[NamePositionID].Name = UserName;
        data[NamePositionID].FontName.Text(UserName);   
               
    }

    
    private Sprite m_sprBackground = new Sprite();
    private string m_StartPage = string.Empty;
    private List<Page> m_Page = new List<Page>();
    private Page m_ActivePage;
    private float m_ClickTimer;
    private string m_UserName = string.Empty;
    private LargeBitmapFont m_fntName = new LargeBitmapFont();
    private int m_NamePositionID = -1;
    private Game_HighScore m_pHighScorePtr;
     
}
