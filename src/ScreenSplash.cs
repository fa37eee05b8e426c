/*
 * Draws the splash sequence with immediate-mode GUI while the Menu and Game scenes load
 * additively. Start loads the player data. If that fails, it raises an Android alert, and both of
 * its answers reset the profile and enter G3; otherwise it starts the Menu load and enters LOGO.
 * Update moves G3 to LOGO to STORY against cumulative time thresholds. In STORY, it chains the
 * Game load after the Menu load. Once both loads are done and 6 s have passed, it raises
 * OnGameLoaded, starts the menu and destroys itself. A LOADING state instead runs only a timed bar
 * and then destroys the object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScreenSplash : MonoBehaviour {

	public enum State {
		CORRUPTED_PROFILE,
		G3,
		LOGO,
		STORY,
		ENDED,
		REQUIRE_UPDATE,
		LOADING
	}

	private enum LoadingState {		
		DATA_LOADING,
		MENU_SCENE_LOADING,
		GAME_SCENE_LOADING,
		WAITING_FINISH
	}

	public Texture2D[] m_images;
	public Texture2D m_blankBackground;
	public Texture2D m_loadingText;
	public Texture2D m_loadingDot;
	public Texture2D m_frontLoadingBar;
	public Texture2D m_backLoadingBar;

	private float m_displayDuration;
	private DateTime m_startTime;
	/// <summary>
	/// Compared with m_displayDuration, which is never reset, so the thresholds are cumulative: G3
	/// lasts until 2.5 s, LOGO until 4 s, and STORY until at least 6 s since start.
	/// </summary>
	private static float[] DISPLAY_DURATIONS = new float[]{1.5f, 2.5f, 4f, 6f};
	private AsyncOperation m_asyncMenuState;
	private AsyncOperation m_asyncGameState;
	/// <summary>
	/// If this is LOADING before Start runs, the whole splash and the load chain are skipped and
	/// only the timed LOADING bar plays.
	/// </summary>
	public State m_state = State.LOGO;
	
	private static int MAX_VISIBLE_DOTS = 3;
	private static Vector2 LOADING_TEXT_POS = new Vector2(930, 655);
	private static Vector2 LOADING_DOT_POS = new Vector2(1118, 674);
	private static Vector2 LOADING_BAR_FRONT_POS = new Vector2(933, 691);
	private static Vector2 LOADING_BAR_BACK_POS = new Vector2(930, 688);
	private static float LOADING_DOT_DELTA = 10f;
	
	private LoadingState m_loadingState;
	private float m_loadingProgress;
	/// <summary>
	/// Bar fill for the LOADING state, advanced by 0.015 each frame in Update.
	/// </summary>
	private float m_loadingJindu;
	private float m_baseLoadingProgress;
	/// <summary>
	/// Indexed by LoadingState. With the weights 0, 0 and 1, only the Game scene load moves the
	/// bar.
	/// </summary>
	private static readonly float[] LOADING_PROGRESS_WEIGHT = new float[]{ 0f, 0f, 1f };

	private static readonly Dictionary<SystemLanguage, PopUpMessage> MANDATORY_UPDATE_MESSAGES = new Dictionary<SystemLanguage, PopUpMessage>(){
		{
			SystemLanguage.English,
			new PopUpMessage( "Update Required", "Please update the application", "OK" )
		}
	};
	
	private static readonly Dictionary<SystemLanguage, PopUpMessage> CORRUPTED_SAVE_MESSAGES = new Dictionary<SystemLanguage, PopUpMessage>(){
		{
			SystemLanguage.English,
			new PopUpMessage( "Save Game Corrupted", "Unfortunately your save game is corrupted, reset is required to continue", "Reset" )
		}
	};

	public void Awake(){
	}
	
	public void OnEnable(){
		EventManager.OnFileManagerReady += OnFileManagerReady;
		EventManager.OnMandatoryUpdate += OnMandatoryUpdate;
	}

	public void OnDisable(){
		EventManager.OnFileManagerReady -= OnFileManagerReady;
		EventManager.OnMandatoryUpdate -= OnMandatoryUpdate;		
	}
	
	public void Start(){
		if ( m_state == State.LOADING )
			return;
			
		Application.targetFrameRate = 30;	
		
		m_startTime = DateTime.Now;

		// Load the player data
		if ( !PlayerData.Load() ){
			SetState( State.CORRUPTED_PROFILE );
		} else {	
			// This must be done before loading any model!
			TextAsset asset = Resources.Load( "Schemas/data_a" ) as TextAsset;
			if ( asset != null )
				Resources.UnloadAsset( asset );
				
			Debug.Log( "ScreenSplash" );
			
			// Start loading procedure, after going through all possible splash screens
			m_asyncMenuState = Application.LoadLevelAdditiveAsync( "Menu" );
			// STORY waits for this state before it chains the Game scene load.
			m_loadingState = LoadingState.MENU_SCENE_LOADING;
			// The normal path enters LOGO directly; only ResetProfile goes through G3.
			SetState( State.LOGO );			
		}
	}
	
	public void Update(){
		// Accumulates in every state, including CORRUPTED_PROFILE while the alert is open.
		m_displayDuration += Time.deltaTime;
		
		switch ( m_state ){
		case State.G3:
			if ( m_displayDuration >= DISPLAY_DURATIONS[ 1 ] )
				SetState( State.LOGO );
			break;

		case State.LOGO:
			if ( m_displayDuration >= DISPLAY_DURATIONS[ 2 ] )
				SetState( State.STORY );
			break;
			
		case State.STORY:
			// Needs progress to equal exactly 1f. The Game load is only started here, so time
			// spent in LOGO loads only the Menu scene.
			if ( m_asyncMenuState != null && m_loadingState == LoadingState.MENU_SCENE_LOADING && m_asyncMenuState.progress == 1f ){
				// Once the menu level is loaded, start loading the game level
				m_asyncGameState = Application.LoadLevelAdditiveAsync( "Game" );
				m_loadingState = LoadingState.GAME_SCENE_LOADING;
			} else if ( m_asyncGameState != null && m_loadingState == LoadingState.GAME_SCENE_LOADING && m_asyncGameState.progress == 1f ){
				m_loadingState = LoadingState.WAITING_FINISH;
			}				
			
			// Finish this state once the menu and game levels are loaded and we can display the menu
			if ( m_displayDuration >= DISPLAY_DURATIONS[ 3 ] && m_loadingState == LoadingState.WAITING_FINISH ){
				// Destroy takes effect at the end of the frame, so the event and ManualStart below
				// still run.
				SetState( State.ENDED );
				EventManager.RaiseOnGameLoaded();
				GameManager.instance.m_menu.ManualStart();
			}
			break;
		case State.LOADING:
			// From zero, the value first passes 1 after about 67 frames, which ends the LOADING
			// screen.
			m_loadingJindu = m_loadingJindu + 0.015f;
			if (m_loadingJindu > 1){
				EventManager.LoadingFinished();
				Destroy(gameObject);
			}
			break;
		}
		
		switch ( m_loadingState ){
		case LoadingState.DATA_LOADING:
			// With a weight of 0 this is always 0 during DATA_LOADING.
			m_loadingProgress = m_displayDuration / 10f * LOADING_PROGRESS_WEIGHT[ (int)m_loadingState ];
			break;
		case LoadingState.MENU_SCENE_LOADING:
			// Both weights are 0, so the bar stays at 0 while the Menu scene loads.
			m_loadingProgress = LOADING_PROGRESS_WEIGHT[ 0 ] + m_asyncMenuState.progress * LOADING_PROGRESS_WEIGHT[ (int)m_loadingState ];
			break;
		case LoadingState.GAME_SCENE_LOADING:
			m_loadingProgress = LOADING_PROGRESS_WEIGHT[ 0 ] + LOADING_PROGRESS_WEIGHT[ 1 ] +	m_asyncGameState.progress * LOADING_PROGRESS_WEIGHT[ (int)m_loadingState ];
			break;
		case LoadingState.WAITING_FINISH:
			m_loadingProgress = 1f;
			break;
		}
		
		// Scales the fill by elapsed time over 6 s. For example, Game load progress 0.9 at 4.5 s
		// gives 0.9 x 0.75 = 0.675. After 6 s the product can pass 1.
		m_loadingProgress *= m_displayDuration / DISPLAY_DURATIONS[ 3 ];
	}

	public void OnApplicationPause( bool pause ){
		if ( !pause && m_state == State.REQUIRE_UPDATE )
		{
		}
	}

	public void OnGUI(){
		// Fits a 1366x768 design to the screen height with integer math. On a 1920x1080 screen, w
		// = 1366 x 1080 / 768 = 1921, x = -0.5 and both ratios are about 1.406.
		int w = 1366 * Screen.height / 768;
		float x = ( Screen.width - w ) / 2f;
		float horizontalRatio = (float)w / 1366;
		float verticalRatio = (float)Screen.height / 768;

		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), m_blankBackground );

		switch ( m_state ){
		case State.LOGO:
			GUI.DrawTexture( new Rect( x, 0, w, Screen.height ), m_images[ 0 ] );
			break;
		case State.STORY:
			// Background image
			GUI.DrawTexture( new Rect( x, 0, w, Screen.height ), m_images[ 1 ] );
			
			// Loading bar
			GUI.DrawTexture( new Rect( x + LOADING_BAR_BACK_POS.x * horizontalRatio, LOADING_BAR_BACK_POS.y * verticalRatio, m_backLoadingBar.width * verticalRatio, m_backLoadingBar.height * verticalRatio ), m_backLoadingBar );
			// Caps the fill at 1, since the time factor in Update can push it past 1 after 6 s.
			m_loadingProgress = Mathf.Min( m_loadingProgress, 1f );
			GUI.DrawTexture( new Rect( x + LOADING_BAR_FRONT_POS.x * horizontalRatio, LOADING_BAR_FRONT_POS.y * verticalRatio, m_frontLoadingBar.width * verticalRatio * m_loadingProgress, m_frontLoadingBar.height * verticalRatio ), m_frontLoadingBar );
			
			// Loading text
			GUI.DrawTexture( new Rect( x + LOADING_TEXT_POS.x * horizontalRatio, LOADING_TEXT_POS.y * verticalRatio, m_loadingText.width * verticalRatio, m_loadingText.height * verticalRatio ), m_loadingText );
			
			// Loading dots
			for ( int i = 0; i < MAX_VISIBLE_DOTS; i++ ){
				// Three dots, 10 design pixels apart, starting 50 design pixels left of
				// LOADING_DOT_POS.
				GUI.DrawTexture( new Rect( x + ( LOADING_DOT_POS.x + i * LOADING_DOT_DELTA - 50 ) * horizontalRatio, LOADING_DOT_POS.y * verticalRatio, m_loadingDot.width * verticalRatio, m_loadingDot.height * verticalRatio ), m_loadingDot );
			}
			break;
			
		case State.LOADING:
			// Background image
			GUI.DrawTexture( new Rect( x, 0, w, Screen.height ), m_images[ 1 ] );
			
			// Loading bar
			GUI.DrawTexture( new Rect( x + LOADING_BAR_BACK_POS.x * horizontalRatio, LOADING_BAR_BACK_POS.y * verticalRatio, m_backLoadingBar.width * verticalRatio, m_backLoadingBar.height * verticalRatio ), m_backLoadingBar );
			// Caps the fill so the front bar never draws wider than its texture.
			m_loadingJindu = Mathf.Min( m_loadingJindu, 1f );
			GUI.DrawTexture( new Rect( x + LOADING_BAR_FRONT_POS.x * horizontalRatio, LOADING_BAR_FRONT_POS.y * verticalRatio, m_frontLoadingBar.width * verticalRatio * m_loadingJindu, m_frontLoadingBar.height * verticalRatio ), m_frontLoadingBar );
			
			// Loading text
			GUI.DrawTexture( new Rect( x + LOADING_TEXT_POS.x * horizontalRatio, LOADING_TEXT_POS.y * verticalRatio, m_loadingText.width * verticalRatio, m_loadingText.height * verticalRatio ), m_loadingText );
			
			// Loading dots
			for ( int i = 0; i < MAX_VISIBLE_DOTS; i++ ){
				GUI.DrawTexture( new Rect( x + ( LOADING_DOT_POS.x + i * LOADING_DOT_DELTA - 50 ) * horizontalRatio, LOADING_DOT_POS.y * verticalRatio, m_loadingDot.width * verticalRatio, m_loadingDot.height * verticalRatio ), m_loadingDot );
			}
			break;
		case State.REQUIRE_UPDATE:
			GUI.DrawTexture( new Rect( x, 0, w, Screen.height ), m_images[ 2 ] );
			break;
		}
	}

	/// <summary>
	/// Only CORRUPTED_PROFILE, ENDED and REQUIRE_UPDATE run side effects; the other states only
	/// record the value.
	/// </summary>
	private void SetState( State state )
	{
		m_state = state;
		switch ( state )
		{
		case State.CORRUPTED_PROFILE:
			ShowCorruptedMessage();
			break;
		case State.STORY:
			break;
		case State.LOADING:
			break;
		case State.ENDED:
			// Ends the splash: the object stops drawing once Unity destroys it at the end of the
			// frame.
			Destroy( gameObject );
			break;
		case State.REQUIRE_UPDATE:
			ShowUpdateRequired();
			break;

		}
	}
	
	private void ShowUpdateRequired(){
		PopUpMessage popup = MANDATORY_UPDATE_MESSAGES[ SystemLanguage.English ];
	}
	
	private void ShowCorruptedMessage(){
		PopUpMessage popup = CORRUPTED_SAVE_MESSAGES[ SystemLanguage.English ];
		
		// When DEBUG_ENABLED is set, the alert shows PlayerData.m_exception instead of the stock
		// text.
		if ( GameManager.DEBUG_ENABLED )
			popup.message = PlayerData.m_exception;

		// The native alert answers this object's OnAndroidCorruptedSaveMessageButtonClicked / ...AlertCancelled
		using ( AndroidJavaClass player = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
			using ( AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>( "currentActivity" ) )
				activity.Call( "ShowAlert", gameObject.name, "OnAndroidCorruptedSaveMessage", popup.title, popup.message, popup.buttonText );
	}
	
	/// <summary>
	/// Replaces the corrupted data with defaults, then restarts the Menu load and enters G3.
	/// Because the cumulative timer kept running while the alert was open, G3 and LOGO may pass on
	/// consecutive frames.
	/// </summary>
	private void ResetProfile(){
		if ( GameManager.DEBUG_ENABLED )
			Debug.Log( "Corrupted save game - Performing save game reset" );
			
		PlayerData.CreateDefault();
		m_asyncMenuState = Application.LoadLevelAdditiveAsync( "Menu" );
		m_loadingState = LoadingState.MENU_SCENE_LOADING;
		SetState( State.G3 );
	}
	
	private void OnAndroidUpdateMessageButtonClicked( string obj ){
	}
	
	private void OnAndroidUpdateMessageAlertCancelled(){
		//Nothing to do here
	}
	
	private void OnAndroidCorruptedSaveMessageButtonClicked( string obj ){
		ResetProfile();
	}
	
	private void OnAndroidCorruptedSaveMessageAlertCancelled(){
		ResetProfile();
	}
	
	/// <summary>
	/// Replaces m_asyncMenuState with a new additive Menu load each time this event arrives, and
	/// STORY then waits on that handle.
	/// </summary>
	private void OnFileManagerReady( bool online, float transferTime, float filesLoadingTime, string transferError ){
		// End the data sync loading bar, proceed with loading the game scene
		m_asyncMenuState = Application.LoadLevelAdditiveAsync( "Menu" );
		m_loadingState = LoadingState.MENU_SCENE_LOADING;
	}
	
	private void OnMandatoryUpdate(){
		// Update has no REQUIRE_UPDATE case, so the screen stays here and OnGUI draws m_images[2].
		SetState( State.REQUIRE_UPDATE );
	}
	
	public Texture2D[] images{
		get{ return m_images; }
	}
}
