/*
 * Shows a theme's episode-area button as open, locked or coming soon, based on the theme's level
 * counts. UpdateArea stores the theme and redraws, and it must come after Awake, which caches the
 * collider and sprite.
 */
using UnityEngine;

public class ThemeArea : MonoBehaviour 
{
	public THEME_AREA area;
	public GameObject comingSoon;
	public tk2dTextMesh areaNumber;

	/// <summary>
	/// An area's first level index is the previous area's required count: 0 for ONE, 30 for TWO, 60
	/// for THREE.
	/// </summary>
	public int AreaStartLevelIndex
	{
		get
		{
			if( area == THEME_AREA.ONE )
				return 0;
			
			return GetRequireLevelCount( (THEME_AREA)((int)area - 1) );
		}
	}

	Data.Theme theme;
	BoxCollider boxCollider;
	tk2dSprite buttonImage;

	void Awake()
	{
		boxCollider = GetComponent<BoxCollider>();
		buttonImage = GetComponent<tk2dSprite>();
	}

	public void UpdateArea( Data.Theme _theme )
	{
		PriveLio.Diagnostics.Debugger.Assert( _theme != null, "ThemeArea.UpdateArea _theme is null" );

		theme = _theme;

		Invalidate();
	}

	void Invalidate()
	{
		int reqeustLevelCount = GetRequireLevelCount( area );

		// Coming soon when the theme has fewer levels than this area needs. Otherwise ONE is
		// always open, and later areas open once the cleared count reaches the previous area's
		// requirement, e.g. TWO with 25 cleared stays locked until 30.
		if( theme.LevelCount < reqeustLevelCount )
		{
			buttonImage.spriteName = "btn_episode_locked";
			boxCollider.enabled = false;
			areaNumber.gameObject.SetActive(false);
			comingSoon.SetActive(true);
		}
		else
		{
			if( area == THEME_AREA.ONE )
			{
				buttonImage.spriteName = "btn_episode_open"+((int)area+1).ToString();
				boxCollider.enabled = true;
			}
			else
			{
				int prevAreaReqLevelCount = GetRequireLevelCount((THEME_AREA)((int)area - 1));
				if( theme.ClearedLevelCount >= prevAreaReqLevelCount )
				{
					buttonImage.spriteName = "btn_episode_open"+((int)area+1).ToString();
					boxCollider.enabled = true;
				}
				else
				{
					buttonImage.spriteName = "btn_episode_locked";
					boxCollider.enabled = false;
				}
			}
			areaNumber.gameObject.SetActive(true);
			comingSoon.SetActive(false);
		}
	}

	int GetRequireLevelCount( THEME_AREA _area )
	{
		switch( _area )
		{
		case THEME_AREA.ONE:		return 30;
		case THEME_AREA.TWO:		return 60;
		case THEME_AREA.THREE:		return 100;
		}
		// Any area past THREE needs 9999 levels, so it shows as coming soon.
		return 9999;
	}
}
