/*
 * Turns touch or mouse polling into ten reusable touch slots that other code reads every frame.
 * Start builds the slots and hooks the controller's Pressing, PressingWithDirection and Released
 * handlers to a TouchInput poller's events, so pollers change slot state only through those
 * handlers. Each Update clears error flags, lets any poller update the slots, counts the active
 * ones, and turns Released slots back to None. Only Pressing and Swiping count as active for
 * TouchData, GetFirstTouch, HowManyTouches and HaveWeAnyTouches.
 */
using System.Collections;
using UnityEngine;

public class Game_Controller : MonoBehaviour {
  public enum _STATE { 
   Pressing, 
   Released, 
   Started, 
   Swiping, 
   None
  };

  public delegate void PressingDelegate(ref CTouch touch, int x, int y, bool allowswipe);
  public delegate void PressingWithDirectionDelegate(ref CTouch touch, Vector2 direction, int x, int y);
  public delegate void ReleasedDelegate(ref CTouch touch, int tapcount);
  /// <summary>
  /// One slot per finger id; m_vPosition keeps the last screen position, and its width is reused as
  /// a hold gauge running from 80 up to 200.
  /// </summary>
  public class CTouch {
   public int m_iID;
   public Rect m_vPosition = new Rect(0,0,0,0);
   public Rect m_vOffsetPosition = new Rect(0,0,0,0);
   public _STATE m_State = _STATE.None;
   public float m_fLife;
   public bool m_bError;
   public float m_fHeldFor;
   public int m_iTapCount;
   public Vector2 m_vDirection = new Vector2(0,0);

   public void Clear(){
    m_State = _STATE.None;
   }
  }
  /* ===== PROPERTIES ===== */
  public int TouchCount{
   get{ return m_iTouchCount; }
  }
  public bool AllowSwipe{
   get{ return(m_AllowSwipe); }
   set{ m_AllowSwipe = value; }
  }
  /// <summary>
  /// A press from None or Swiping lands in Swiping, and from any other state in Pressing; the gauge
  /// width resets to 80 and the hold time to zero.
  /// </summary>
  public void Pressing(ref CTouch touch, int x, int y, bool allowswipe){
   if(touch.m_State == _STATE.None || touch.m_State == _STATE.Swiping){
    touch.m_State = _STATE.Swiping;
   }else{
    touch.m_State = _STATE.Pressing;
   }   
   touch.m_fHeldFor = 0.0f;
   touch.m_vPosition.width = 80; 
   touch.m_vPosition.x = x;
   touch.m_vPosition.y = y;      
  }
  public void PressingWithDirection(ref CTouch touch, Vector2 direction, int x, int y){
   touch.m_State = _STATE.Pressing;
   // Grows by 225 units per second and is capped at 200, so starting from 80 it reaches the cap
   // after 120/225, about 0.53 s.
   touch.m_vPosition.width += UnityEngine.Time.deltaTime * 225;   
   touch.m_fHeldFor += UnityEngine.Time.deltaTime;
   touch.m_vDirection = direction;
   touch.m_vPosition.x = x;
   touch.m_vPosition.y = y;
   if( touch.m_vPosition.width >= 200 ){
    touch.m_vPosition.width = 200;
   }
  }
  public void Released(ref CTouch touch, int tapcount){
   touch.m_State = _STATE.Released;
   touch.m_fHeldFor = 0.0f;
   touch.m_iTapCount = tapcount;
  }
  
  void Start() {
  //Initialise Camera
  float scale = 1.0f / 255.0f;
  m_pCamera = GameObject.Find("Main Camera").camera;
  m_pCamera.backgroundColor = new UnityEngine.Color(0.0f*scale, 0.0f*scale, 0.0f*scale, 0.0f*scale);

  // Slot index equals m_iID, which TouchInput relies on when it indexes this list by finger id.
  for (int i=0; i<10; i++) 
  {
   CTouch cd= new CTouch();
   cd.m_iID = i;
   cd.m_vPosition.Set(0,0, 80, 80);
   cd.m_vOffsetPosition.Set(0,0, 80, 80);
   m_BaseTouch.Add(cd);
  }

  TouchInput();//Select Input Mode

 }

 void TouchInput() {
  m_pTouchInput = new TouchInput();
  if(m_pTouchInput!=null){
   m_pTouchInput.pressDelegate += Pressing;
   m_pTouchInput.pressWithDirectionDelegate += PressingWithDirection;
   m_pTouchInput.releasedDelegate += Released;
  }
 }
 void MouseInput() {
  m_pMouseInput = new MouseInput();
  if(m_pMouseInput!=null){
   m_pMouseInput.pressDelegate += Pressing;
   m_pMouseInput.pressWithDirectionDelegate += PressingWithDirection;
   m_pMouseInput.releasedDelegate += Released;
  }
 }

 void Update() {    
  
  // Error flags last one frame: they are cleared here and set again only by a poller that caught
  // an exception.
  for (int i = 0; i < 10; i++)
    (m_BaseTouch[i] as CTouch).m_bError = false;

   CTouch hold = null;  
   if (m_pMouseInput != null)
    m_pMouseInput.CheckForInput(ref hold, ref m_BaseTouch, AllowSwipe);
   if(m_pTouchInput != null)
    m_pTouchInput.CheckForInput(ref hold, ref m_BaseTouch, AllowSwipe);
   
      
   //TouchCounter
   m_iTouchCount = HowManyTouches();

   //Update
   foreach(CTouch touch in m_BaseTouch){
    // Released slots, whether set by a poller above or by ClearTouch, go back to None here, so
    // Released never survives past an Update.
    if(touch.m_State == _STATE.Pressing || touch.m_State == _STATE.Swiping){
     //Touch #X Is Valid
     if(m_iTouchCount == 0){
      touch.m_State = _STATE.None;
     }
    }else if(touch.m_State == _STATE.Released){
     //Release and Remove
     touch.m_State = _STATE.None;
    }
   } 
 }

 /// <summary>
 /// Returns the _id-th active slot in list order; because &amp;&amp; short-circuits, _id is
 /// decremented only on active slots. With slot 1 Pressing and slot 2 Swiping, TouchData(1) passes
 /// slot 1 (_id goes from 1 to 0) and returns slot 2. Returns null when fewer slots are active.
 /// </summary>
 public CTouch TouchData(int _id) 
 {
  foreach (CTouch touch in m_BaseTouch) {
   if((touch.m_State == _STATE.Pressing || touch.m_State == _STATE.Swiping) && _id-- == 0)
    return touch;
  }
  return null;
 }

 public void ClearTouch(CTouch touch) {
  touch.m_State = _STATE.Released;
 }

 public CTouch GetFirstTouch() {
  foreach (CTouch touch in m_BaseTouch) {
   if(touch.m_State == _STATE.Pressing || touch.m_State == _STATE.Swiping)
    return touch;
  }
  return null;
 }

 public int HowManyTouches() {
  int count = 0;
  foreach (CTouch touch in m_BaseTouch) {
   if(touch.m_State == _STATE.Pressing || touch.m_State == _STATE.Swiping)
    count++;
  }
  return count;
 }

 public bool HaveWeAnyTouches() {
  foreach (CTouch touch in m_BaseTouch) {
   if(touch.m_State == _STATE.Pressing || touch.m_State == _STATE.Swiping)
    return true;
  }
  return false;
 }

 void OnGUI() {
  if(Event.current.type == EventType.Repaint)
   return;
 }
 
 //Vars
 private ArrayList m_BaseTouch = new ArrayList();
 private Camera m_pCamera;
 private int m_iTouchCount;

 private bool m_AllowSwipe;

 private MouseInput m_pMouseInput;
 private TouchInput m_pTouchInput;
}

public class MouseInput {

 public event Game_Controller.PressingDelegate pressDelegate;
 public event Game_Controller.PressingWithDirectionDelegate pressWithDirectionDelegate;
 public event Game_Controller.ReleasedDelegate releasedDelegate;
 
 /// <summary>
 /// Drives slot 0 only. A new button press calls pressDelegate; with swiping allowed and no press
 /// this frame, holding the button calls it again every frame so the position keeps updating;
 /// releasing calls releasedDelegate with tap count 0.
 /// </summary>
 public void CheckForInput(ref Game_Controller.CTouch touchcheck, ref ArrayList touches, bool allowswipe)
 {
  bool process = false;

  try {
   if(Input.GetMouseButtonDown(0)){
    touchcheck = touches[0] as Game_Controller.CTouch;
    pressDelegate(ref touchcheck, (int)Input.mousePosition.x, (int)Input.mousePosition.y, allowswipe);
    process = true;
   }
   if ((allowswipe == true) && (process == false)) {
    touchcheck = touches[0] as Game_Controller.CTouch;
    if (Input.GetMouseButton(0)) {
     pressDelegate(ref touchcheck, (int)Input.mousePosition.x, (int)Input.mousePosition.y, allowswipe);
    }
   }
   if(Input.GetMouseButtonUp(0)){
    touchcheck = touches[0] as Game_Controller.CTouch;
    releasedDelegate(ref touchcheck, 0);
   }

  } catch {
   // Any exception, including one thrown by a handler, leaves touchcheck on the slot being handled
   // and flags it for this frame.
   if(touchcheck != null){
    touchcheck.m_bError = true;
   }
   return;
  }
  // Cleared only on success, so a non-null hold after the call means a failure occurred.
  touchcheck = null;
 }

 void Update() {
  
 }
}


public class TouchInput {

 public event Game_Controller.PressingDelegate pressDelegate;
 public event Game_Controller.PressingWithDirectionDelegate pressWithDirectionDelegate;
 public event Game_Controller.ReleasedDelegate releasedDelegate;

 //Methods
 public void CheckForInput(ref Game_Controller.CTouch touchcheck, ref ArrayList touches, bool allowswipe) {
  // Finger ids of 10 and above are ignored. Began starts a slot only from None or Released; with
  // swiping allowed, Moved or Stationary on an active slot passes deltaPosition to
  // PressingWithDirection and then forces Swiping over the Pressing it set; Ended on an active
  // slot releases it with the platform's tap count.
  try {
   int index = -1;

   foreach( Touch iphonetouch in Input.touches ){
    index = iphonetouch.fingerId;
    if(index < 10){
     touchcheck = touches[index] as Game_Controller.CTouch;
     if(iphonetouch.phase == TouchPhase.Began){
  if(touchcheck.m_State == Game_Controller._STATE.None || touchcheck.m_State == Game_Controller._STATE.Released) {
          pressDelegate(ref touchcheck, (int)iphonetouch.position.x, (int)iphonetouch.position.y, allowswipe);
  }
     }

     if(allowswipe){
      if(iphonetouch.phase == TouchPhase.Moved || iphonetouch.phase == TouchPhase.Stationary){
       if(touchcheck.m_State == Game_Controller._STATE.Pressing || touchcheck.m_State == Game_Controller._STATE.Swiping){
        pressWithDirectionDelegate(ref touchcheck, iphonetouch.deltaPosition, (int)iphonetouch.position.x, (int)iphonetouch.position.y);
        touchcheck.m_State = Game_Controller._STATE.Swiping;
       }
      }
     }
     if(iphonetouch.phase == TouchPhase.Ended){
      if(touchcheck.m_State == Game_Controller._STATE.Pressing || touchcheck.m_State == Game_Controller._STATE.Swiping){
       releasedDelegate(ref touchcheck, iphonetouch.tapCount);
      }
     }
    }
   }
  } catch {
   touchcheck.m_bError = true;
   return;
  }
  touchcheck = null;
 }

 void Update() {
  
 }
}
