/*
 * Displays one reel symbol as a sprite and plays its win animation, score and payline highlight.
 * SetTileType picks the symbol sprite, using a _b variant while the reel moves. DisplayAnimation
 * records the bet per line, loads an atlas from LoadAnimationImage and starts a frame loop that
 * ClearAniamtion stops. ShowScore and ShowChoice turn a line index into sprite names.
 */
using UnityEngine;
using System.Collections;

public class Tile : MonoBehaviour {


	public SlotMachine slotMachine;
	public int idx;
	
	int _type;

	Transform tf;

	public string[] sprites;
	UISprite[] symbols;

	/// <summary>
	/// Short animation frame counts per symbol type; type 0 cycles frame_0 to frame_18.
	/// </summary>
	int[] frame = new int[] 
	{
		19, 19, 19, 19, 19, 19, 30, 30, 30, 30, 30, 29, 30
	};

	/// <summary>
	/// Long animation frame counts, indexed by type minus 6.
	/// </summary>
	int[] longFrame = new int[] 
	{
		69, 70, 69, 70, 70, 69, 69
	};


	 Transform shape;
	public float height = 1;
	UISprite choice;
	public Line lineScript;

	public UIAtlas atlas;

	public bool isMove;



	Color[] _scoreTextColor = new Color[]
	{
		new Color(219,4,6),new Color(220,218,10),new Color(69,156,19),new Color(11,184,209),new Color(60,107,176) 
	};


	public UISprite _scatterBonus;
	public UISprite _animationTile;
	UISprite symbol;
	/// <summary>
	/// Bet per line captured when an animation starts; ShowScore multiplies the pay table entry by
	/// it.
	/// </summary>
	int prevBet = 1;

	bool longState;
	void Awake()
	{
		tf = transform;
		shape = tf.FindChild("Shape");
		choice = tf.FindChild("Choice").GetComponent<UISprite>();
		symbols = new UISprite[sprites.Length];

		// One symbol sprite is created under the Shape child at a fixed 130 by 131 size;
		// SetTileType only swaps its sprite name.
		symbol = NGUITools.AddSprite (shape.gameObject, atlas,sprites[0],int.MaxValue);
		symbol.depth = 1;
		symbol.MakePixelPerfect ();
		symbol.height = 131;
		symbol.width = 130;
		
		
		UnSetChoice ();
		
	}

	public GameObject _scoreGroup;
	public UILabel _score;
	public UISprite _scoreRect;


	/// <summary>
	/// 
	/// 심볼을 확인하는 메서드, 결과 생성에 참조하는 메서드,
	/// 떨어질때 심볼변경시 참조하는 메서드로 사용
	/// </summary>
	/// <param name="type">심볼결과 코드 0~6</param>
    /// <param name="stop">Stop or Move</param>
    public void SetTileType(int type, bool stop = true)
	{
		_type = type;
		
		if (stop)
		{
			symbol.spriteName = sprites[_type];
		}
		else
		{
			symbol.spriteName = sprites[_type] + "_b";
		}
	}
	
	
	public void SetChoice()
	{
		choice.enabled = true;
		// Highlighting raises the animation sprite's depth from 105 to 110, and UnSetChoice lowers
		// it back.
		_animationTile.depth = 110;
	}
	
	public void UnSetChoice()
	{
		choice.enabled = false;
		_animationTile.depth = 105;
	}
	
	public int GetTileType()
	{
		return _type;
	}
	
	
	// 일치 심볼에 표시할 점수들 셋팅
	public void ShowScore(int index, int count, int type)                              
	{
		
		// Indexes below 20 use index+1, so index 4 shows sprite 5; any higher index falls back to
		// 2.
		if(index <20)
		{
			_scoreRect.spriteName =(index+1).ToString();
		}
		else
		{
			_scoreRect.spriteName ="2";
		}
		
		// Pay is table[type, count] times the bet captured by the last DisplayAnimation, so that
		// call should come first; before any animation the bet is 1.
		_score.text = (slotMachine.payData.table[type, count]*prevBet).ToString();
		
		
		_scoreGroup.SetActive(true);
	}

	public void HideScore()
	{
		_scoreGroup.SetActive(false);
	}
	
	// 라인 표시
	public void ShowChoice(int index)
	{
		if(index <20)
		{
			choice.spriteName = (index+1).ToString();
		}
		else
		{
			choice.spriteName =  "2";
		}
		SetChoice();
	}
	
	public void MoveTo(float pos)
	{
		// Places the tile pos units of height above its parent's origin.
		tf.localPosition = Vector3.up * (pos * height);
	}
	public void MoveTo(int seq)
	{
		tf.localPosition= Vector3.up * (seq * height);
	}

	
	IEnumerator DelayAction(float dTime, System.Action callback)
	{
		yield return new WaitForSeconds(dTime);
		callback();
	}

	bool play = false;

	public bool GetPlay()
	{
		return play;
	}

	public bool GetLong()
	{
		return longState;
	}
    

	public void ShowScatterBonus(bool flag, int bonus = 1)
	{
		_scatterBonus.spriteName = "multiplier_x"+bonus.ToString();
		_scatterBonus.enabled = flag;
		_scatterBonus.GetComponent<Onoff>().StartOnoff();
		
	}
	

	public void DisplayAnimation(bool _long = false)
	{
		// prevBet and longState update on every call, even when an animation is already playing.
		prevBet = slotMachine.GetTotalBetPerline();
		longState = _long;
        if(!play)
        {
        	// The play flag makes later calls start nothing until ClearAniamtion resets it. Types
        	// below 6 always get the short loop; higher types get it unless _long is set, in which
        	// case the long atlas at _type-6 is used.
        	play = true;
    		// 짧은 애니메이션
    		if (_type < 6)
    		{
    			_animationTile.atlas = LoadAnimationImage._instance._tileAtlas[_type];
    
    			_animationTile.enabled = true;
    			index = 0;
    			StopCoroutine("AnimaSP");
    			StartCoroutine("AnimaSP");
    
    		}
    		// 짧은 애니메이션
    		else if (!_long)
    		{
    			_animationTile.atlas = LoadAnimationImage._instance._tileAtlas[_type];
    
    			_animationTile.enabled = true;
    			index = 0;
    			StopCoroutine("AnimaSP");
    			StartCoroutine("AnimaSP");
    		}
    		// 긴 애니메이션,
    		else if (_long) 
    		{
    			_animationTile.atlas = LoadAnimationImage._instance._tileLongAtlas[_type-6];
    
    			_animationTile.enabled = true;
    			index = 0;
    			StopCoroutine("AnimaLongSP");
    			StartCoroutine("AnimaLongSP");
    		}
        }
	}
	
	/// <summary>
	/// Current frame, shared by both animation loops and reset to 0 before either starts.
	/// </summary>
	int index;
	IEnumerator AnimaSP()
	{
		while(true)
		{
			// Wraps to 0 at the type's frame count, and each frame waits 0.1 seconds plus one more
			// frame.
			if(index >= frame[_type])
			{
				index = 0;
			}
			_animationTile.spriteName = "frame_"+index;
			
			index++;
			
			
			yield return new WaitForSeconds (0.1f);
			
			yield return null;
		}
		
	}

	IEnumerator AnimaLongSP()
	{
		while(true)
		{
			// Same loop with the long frame counts, so type 6 cycles through 69 frames.
			if(index >= longFrame[_type -6])
			{
				index = 0;
			}
			_animationTile.spriteName = "frame_"+index;
			
			index++;
			
			
			yield return new WaitForSeconds (0.1f);
			
			yield return null;
		}
		
	}

	public void ClearAniamtion()
	{	if(play)
		{
			// Hides the tile, stops both loops and resets the scatter bonus to a hidden x1.
			_animationTile.enabled = false;
			
			play = false;
			longState = false;
			StopCoroutine("AnimaSP");
			StopCoroutine("AnimaLongSP");
			
			ShowScatterBonus(false, 1);
		}		
	}
	
}
