/*
 * Animates one slot reel column made of seven tiles and decides its random symbols. Each roll step
 * rotates the tiles up by one slot, recycles the top tile to the bottom with a new symbol, and
 * tweens the move. When the tween ends, the next step starts, so the reel keeps stepping until
 * counter runs out. At that point it bounces and reports to the slot machine through DoneRoll.
 * Start reads the scatter index, wild index and symbol count from the machine's pay data, and
 * counter and freeCount are reset per spin through InitLine.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
	public SlotMachine slotMachine;
	public int idx;
	public float dist;
	/// <summary>
	/// Number of roll steps left in the current spin; each step decrements it, and the spin ends
	/// when it is below 1.
	/// </summary>
	public int counter;
	public Tile[] items;
	/// <summary>
	/// Number of scatter symbols drawn on this reel since the last InitLine; while it is above
	/// zero, the draw range shrinks.
	/// </summary>
	public int freeCount;
	private int scatterIndex;
	private int totalSymbols;
	private int wildIndex;
	public AudioSource _audio;
	
	private int roll;
	
	[System.NonSerialized]
	public bool fi = true;
	
	public void PlayStopSound()
	{
		if (GameSoundManager._instance != null) 
		{
			if (!GameSoundManager._instance._mute) 
			{
				_audio.Play();
			}
		}
	}
	
	
	void Start()
	{
		scatterIndex = slotMachine.payData.scatterIndex;
		totalSymbols = slotMachine.payData.totalSymbols;
		wildIndex = slotMachine.payData.wildIndex;
		
	}
	
	public void PlusCounter(int val)
	{
		counter += val;
	}
	
	public void InitLine(int val)
	{
		counter = val;
		freeCount = 0;
	}
	
	public void SetTile()
	{
		
	}
	
	
	/// <summary>
	/// Runs when two steps are left. It writes this reel's result into tiles 4 to 6, and the two
	/// remaining shifts carry them down to slots 2 to 4, the same slots InitCell fills.
	/// </summary>
	void StopId()
	{
		for(int i=0; i<3; i++)
		{
			items[i+4].SetTileType(SlotMachine._instance.arrayList[idx][i], true);
		}
	}
	/// <summary>
	/// Places this reel's result symbols straight into the visible slots 2 to 4 with no animation.
	/// </summary>
	public void InitCell()
	{
		for(int i=0; i<3; i++)
		{
			items[i+2].SetTileType(SlotMachine._instance.arrayList[idx][i], true);
		}
	}
	
	
	public void PlusFree()
	{
		freeCount++;
	}
	
	/// <summary>
	/// dist runs from 0 to 100, so each tile slides from idx+1 to idx. For example, at dist 50 a
	/// tile with idx 3 sits at 3.5.
	/// </summary>
	void OnUpdateTweenMove()
	{
		for (int i = 0; i < 7; i++)
		{
			var item = items[i];
			item.MoveTo(item.idx + 1f - dist / 100f);
		}
	}
	/// <summary>
	/// Snaps every tile exactly onto its slot before chaining the next step, so rounding in the
	/// tween never builds up.
	/// </summary>
	void OnDoneTweenMove()
	{
		for (int i = 0; i < 7; i++)
		{
			var item = items[i];
			item.MoveTo(item.idx);
		}
		
		RollCells(true);
	}
	void TweenMove()
	{
		dist = 0f;
		// Finishes any earlier tween with this reel's id, so two step tweens never drive dist at
		// once.
		Holoville.HOTween.HOTween.Complete(name);
		var tParam = new Holoville.HOTween.TweenParms();
		tParam.Prop("dist", 100f);
		tParam.Ease(Holoville.HOTween.EaseType.Linear);
		tParam.Id(name);
		tParam.OnUpdate(OnUpdateTweenMove);
		tParam.OnComplete(OnDoneTweenMove);
		
		// The tween lasts 0.08 seconds per one-slot step.
		Holoville.HOTween.HOTween.To(this, 0.08f, tParam);
	}
	
	/// <summary>
	/// dist goes 0 to 30 and back, so tiles dip by up to 0.25 of a slot (30/120) and then return.
	/// </summary>
	void OnUpdateTweenMoveBack()
	{
		for (int i = 0; i < 7; i++)
		{
			var item = items[i];
			item.MoveTo(item.idx - dist / 120f);
		}
	}
	/// <summary>
	/// Runs two 0.1 second tweens in a sequence, out and back, giving the stopping bounce. Only the
	/// second tween carries the completion callback.
	/// </summary>
	void TweenMoveBack()
	{
		dist = 0f;
		
		var sParam = new Holoville.HOTween.SequenceParms();
		var seq = new Holoville.HOTween.Sequence(sParam);
		
		var tParam = new Holoville.HOTween.TweenParms();
		
		tParam.Prop("dist", 30f);
		tParam.Ease(Holoville.HOTween.EaseType.Linear);
		tParam.OnUpdate(OnUpdateTweenMoveBack);
		
		seq.Append(Holoville.HOTween.HOTween.To(this, 0.1f, tParam));
		
		tParam = new Holoville.HOTween.TweenParms();
		tParam.Prop("dist", 0f);
		tParam.Ease(Holoville.HOTween.EaseType.Linear);
		tParam.OnUpdate(OnUpdateTweenMoveBack);
		tParam.OnComplete(TweenMoveBackComplete);
		
		seq.Append(Holoville.HOTween.HOTween.To(this, 0.1f, tParam));
		seq.Play();
	}
	
	/// <summary>
	/// Reapplies each tile's own type with the flag set to true once the bounce ends. Tile 0 is
	/// skipped.
	/// </summary>
	void TweenMoveBackComplete()
	{
		for (int i = 1; i < 7; i++)
		{
			items[i].SetTileType(items[i].GetTileType(), true);
		}
	}
	
	/// <summary>
	/// Takes one roll step. The isLinear argument is not read here.
	/// </summary>
	public void RollCells(bool isLinear)
	{
		if (counter < 1) 
		{
			TweenMoveBack();
			// The bounce is started before DoneRoll is called, so the machine is told the reel is
			// done while the bounce is still running.
			slotMachine.DoneRoll(this);
			return;
		}
		
		if (counter == 2) 
		{
			StopId();
		}
		
		counter--;
		
		
		
		// Rotates the tile array. Tiles 1 to 6 become slots 0 to 5, and tile 0 becomes slot 6,
		// parked at position 8 below the others until the tween moves it.
		var list = new System.Collections.Generic.List<Tile>();
		var j = 0;
		for (int i = 1; i < 7; i++)
		{
			list.Add(items[i]);	//6개
			items[i].idx = j++;
		}
		
		list.Add(items[0]);	//0
		items[0].idx = j++;
		items[0].MoveTo(8);
		
		
		
		// The draw is from rIndex (0..3) up to symbolCount-1. One top symbol index is dropped on
		// reels 0 and 4 or once a scatter has appeared, and another while freeCount > 0. For example,
		// with totalSymbols 13 on reel 2 and no scatter, symbol lies in rIndex..12.
		var symbolCount = totalSymbols;
		var rIndex = Random.Range(0, 4);
		
		if(idx == 0 || idx == 4 || freeCount >0)
			symbolCount--;
		if(freeCount >0)
			symbolCount--;
			
		// Random.Range with ints excludes its upper bound, so symbol already lies below
		// symbolCount.
		var symbol = Random.Range(rIndex, symbolCount) % symbolCount;
		if (symbol == scatterIndex) 
		{
			freeCount++;
		}
		items[0].SetTileType(symbol, false);
		
		// The rotated order becomes the reel's tile array before the tween reads it.
		items = list.ToArray();
		TweenMove();
	}

	/// <summary>
	/// Same step as RollCells, except it first hands the reel to the machine's TestSetMyItems and
	/// never calls StopId.
	/// </summary>
	public void StopCells()
	{
		if (counter < 1) 
		{
			TweenMoveBack();
			slotMachine.DoneRoll(this);
			return;
		}
		slotMachine.TestSetMyItems(this);
		counter--;
		
		
		
		
		var list = new System.Collections.Generic.List<Tile>();
		var j = 0;
		for (int i = 1; i < 7; i++)
		{
			list.Add(items[i]);	//6개
			items[i].idx = j++;
		}
		
		list.Add(items[0]);	//0
		items[0].idx = j++;
		items[0].MoveTo(8);
		
		
		
		var symbolCount = totalSymbols;
		var rIndex = Random.Range(0, 4);
		
		if(idx == 0 || idx == 4 || freeCount >0)
			symbolCount--;
		if(freeCount >0)
			symbolCount--;
			
		var symbol = Random.Range(rIndex, symbolCount) % symbolCount;
		if (symbol == scatterIndex) 
		{
			freeCount++;
		}
		items[0].SetTileType(symbol, false);
		
		items = list.ToArray();
		TweenMove();
	}
	
	public void StopRollCells()
	{
		//테스트용
		Debug.Log(counter);
	}
	
}
