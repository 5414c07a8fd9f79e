/*
 * Runs the title scene. Startup waits for a consent step to finish, then makes sure a director
 * object with a quest manager exists and scales the background to the screen's aspect ratio. The
 * scene framework calls OnEnterScene and OnLeaveScene to show or hide the form, start the intro
 * music and prepare the settings buttons. Click and toggle handlers play sounds, change the sound
 * and notification settings, or lock the scene and load either the world map or the first level.
 */
using UnityEngine;
using System;
using PriveLio;
using PriveLio.Diagnostics;
using JsonFx.Json;
using Data;

public class MainSceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{
	public tk2dCamera cam;
	public BannerAnchor bannerAnchor;
	
	public tk2dTextMesh dataSelector;
	public tk2dSprite dataSetSprite;
	public tk2dUIToggleButton noti;
	
	public SettingButtonAnimation settingButtonAnimation;
	
	public GameObject form;
	public tk2dSprite background;
	
	public BoxCollider boxCollider;
	
	void Awake(){
		// AwakeSetting is only called from this callback, so setup happens when BMConsent invokes
		// it, not necessarily during Awake itself.
		BMConsent.Begin(()=>{
			AwakeSetting();
		});
	}
	
	void AwakeSetting(){
		Director.InspectPublicField(this);
		
		// An existing director is found by name and reused; a new one, with an audio listener and
		// a quest manager child, is built only when none is found.
		GameObject director = GameObject.Find("1.Director");
		
		if(director == null)
		{
			director = new GameObject("1.Director");
			director.AddComponent<Director>();
			director.AddComponent<AudioListener>();
			
			GameObject questManagerPrefab = Resources.Load("Prefabs/QuestManager") as GameObject;
			GameObject questManager = GameObject.Instantiate(questManagerPrefab) as GameObject;
			
			questManager.transform.parent = director.transform;
			questManager.transform.localPosition = new Vector3( 5000f, -300f, 0 );
		
		}
		
		// Width over height. For example, 768x1024 gives 0.75, which reaches 0.7 and gets a 1.1
		// scale, while 640x1136 gives about 0.56 and gets 1.02.
		float viewRatio = cam.ScreenExtents.width / cam.ScreenExtents.height;
		
		if( viewRatio >= 0.7f ) {
			background.scale = new Vector3( 1.1f, 1.1f, 1.1f );
		}
		else
		{
			background.scale = new Vector3( 1.02f, 1.02f, 1.02f );
		}
		
	}
	
	void Update()
	{
	}
	
	#region IGameScene implementation
	public void DoDataExchange(){}
	public void OnEnterScene ( object param )
	{
		// Releases the lock that OnClickStart takes before a scene change.
		Scene.Unlock();
	
		form.SetActive(true);
		
		if(BMSoundHelper.EnableBGM) {
			// The intro music only starts if it is not already playing, so re-entering the scene
			// does not restart the track.
			if( !BMSoundHelper.IsPlaying( "intro_bgm" ) ) {
				BMSoundHelper.PlayBGM( "intro_bgm", 0, true, true );	
			}
		}
		
		settingButtonAnimation.InitButtons();
		
		if(Profile.IsEnableCheat)
		{
			dataSelector.gameObject.SetActive(true);
			dataSelector.text = string.Format("Data Set : {0}",DataContainer<Data.Root>.GetPostfix());
		}
		
	}
	
	public void OnLeaveScene ()
	{
		form.SetActive(false);
		// Re-enables the collider that OnClickStart turns off.
		boxCollider.enabled = true;
	}
	#endregion
	private void OnEscape()
	{
		BMSoundHelper.Play( "button_click" );
		Scene.ShowPopup("QuitPopup");
	}
	
	private void OnClickStart(tk2dUIItem item)
	{
		// Disabling the collider and locking the scene before loading keeps a second press from
		// starting another scene change.
		boxCollider.enabled = false;
		
		Scene.Lock();
		
		BMSoundHelper.Play( "start_button" );
		
		// Once the very first level is cleared, the player goes to the current theme's world
		// scene; otherwise the player goes straight into that level.
		if(DataContainer<Data.Root>.Data.themes[0].episodes[0].levels[0].record.Cleared)
		{
            string worldSceneName = Director.GetWorldSceneName(Director.GetCurrentTheme().Index);
			Scene.ChangeUnityScene(worldSceneName,
				"WorldScene",
				new object[] { "MAIN", Director.GetCurrentTheme().Index, null },
				"Loading");
		}
		else
		{
			Scene.ChangeUnityScene("Play",
				"PlayScene",
				DataContainer<Data.Root>.Data.themes[0].episodes[0].levels[0],
				"Loading");
		}
		
	}
	
	
	
	private void OnClickSetting(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		ShowSettingItems();
	}
	
	private void OnClickSettingCurtain(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		settingButtonAnimation.HideSettingItems();
	}
	
	private void OnClickFeedback(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		BMCommon.Share.SendFeedback();
	}
	
	private void OnClickDataSelector(tk2dUIItem item)
	{
		
		// The callback reinitializes the data, saves the new postfix under "DataSet", refreshes
		// the label and sets both director flags.
		LevelSetRoot.Instance.Toggle(()=>{
			DataContainer<Data.Root>.Data.Initialize();
			PlayerPrefs.SetString("DataSet", DataContainer<Data.Root>.GetPostfix());
			dataSelector.text = string.Format("Data Set : {0}",DataContainer<Data.Root>.GetPostfix());
			Director.IsDataSetChanged = true;
			Director.isBoosterGaugeVersion = true;
		});
		
	}
	

	#region checkDailyChance
	bool IsDailyRewardChance (){
		DateTime listTime = new DateTime();
		// A missing or unparsable stored date counts as a chance; otherwise there is a chance once
		// the stored time is earlier than now.
		if(!DateTime.TryParse(PlayerPrefs.GetString("dailyRewardDate"),out listTime)){
			return true;
		}
		return listTime < System.DateTime.Now ? true : false;
	}
	#endregion
	
	void SetDataSetSprite(){
		// Postfix "A" or "B" picks a sprite; any other postfix hides the sprite object.
		if(DataContainer<Data.Root>.GetPostfix() == "A"){
			dataSetSprite.spriteName = "particle_flower02";
		}else if(DataContainer<Data.Root>.GetPostfix() == "B"){
			dataSetSprite.spriteName = "particle_flower03";
		}else{
			dataSetSprite.gameObject.SetActive(false);
		}
		Debug.Log("posfix : " + DataContainer<Data.Root>.GetPostfix());
	}
	
	void OnClickCheat()
	{
	}
	void OnClickCheat2()
	{
	}
	
	/// <summary>
	/// Opens themes and episodes and clears levels with grade 3 in order. It returns outright at
	/// the first level whose GlobalIndex equals levelNum, leaving that level and all later ones
	/// untouched.
	/// </summary>
	void OpenAllLevel(int levelNum)
	{
		Debug.Log("OpenAllLevel!!");
		foreach(var theme in DataContainer<Data.Root>.Data.themes)
		{
			theme.record.IsOpened = true;
			theme.record.SaveContext();
			
			for(int k=0; k<theme.episodes.Length; k++)
			{
				theme.episodes[k].record.IsOpened = true;
				theme.episodes[k].record.SaveContext();
				
				for( int i=0; i<theme.episodes[k].levels.Count; i++ ) {
					if(theme.episodes[k].levels[i].GlobalIndex == levelNum){return;}
					theme.episodes[k].levels[i].record.Cleared = true;
					theme.episodes[k].levels[i].record.Grade = 3;
					theme.episodes[k].levels[i].SaveContext();
				}
			}
		}
		
	}
	
	private void OnClickPause( tk2dUIItem item )
	{
		ShowSettingItems();
	}
	
	private void OnToggleNoti( tk2dUIToggleButton toggleButton )
	{
		Debugger.Assert( toggleButton != null, "MainSceneHandler.OnToggleNoti toggleButton is null" );
		
		// Turning notifications on registers both alarms; turning them off unregisters every
		// alarm.
		JPMAlarm.ReceiveNoti = toggleButton.IsOn;
		
		if( toggleButton.IsOn ) {
			JPMAlarm.RegisterDay7RewardAlarm();
			JPMAlarm.RegisterDailyAlarm();
		} else {
			Alarm.AllUnregister();
		}
		
		BMSoundHelper.Play( "button_click" );
	}
	
	private void OnToggleSFX( tk2dUIToggleButton toggleButton )
	{
		Debugger.Assert( toggleButton != null, "MainSceneHandler.OnToggleSFX toggleButton is null" );

		BMSoundHelper.EnableSFX = toggleButton.IsOn;
		BMSoundHelper.Play( "button_click" );
	}
	
	private void OnToggleBGM( tk2dUIToggleButton toggleButton )
	{
		Debugger.Assert( toggleButton != null, "MainSceneHandler.OnToggleBGM toggleButton is null" );
		
		BMSoundHelper.Play( "button_click" );
		BMSoundHelper.EnableBGM = toggleButton.IsOn;
		
		// Turning music on restarts the intro track; turning it off only changes the flag here.
		if( BMSoundHelper.EnableBGM ) {
			BMSoundHelper.PlayBGM( "intro_bgm", 0, true, true);
		}
	}
	
	private void ShowSettingItems()
	{
		// Syncs the toggle with the stored preference before the items appear.
		noti.IsOn = JPMAlarm.ReceiveNoti;
		settingButtonAnimation.ShowSettingItems();
	}
}
