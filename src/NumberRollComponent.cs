/*
 * Animates a number one digit at a time on the child UISprites of this object. PlayRollEffect
 * stores the value as a string, shows one child per digit and raises IsNext. Update answers each
 * IsNext by starting RollUpdate, which flickers the current sprite through several names, settles
 * it on the real digit, and then either raises IsNext for the next digit or, after the last one,
 * waits a second and invokes CallBack. Sprite names come from the Lua table, or from the
 * dictionary when the table is null.
 */
using UnityEngine;
using System.Collections;
using LuaInterface;
using System;
using System.Collections.Generic;

////数字滚动特效
public class NumberRollComponent : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Filled once from the children in hierarchy order, so child i shows the i-th digit from the
	/// left.
	/// </summary>
	private List<UISprite> Sprites = new List<UISprite>();
	
	private const int TotalRandomCount = 3;
	
	private string PlayValue;
	
	private int NumberLen;
	
	private int CurRollIndex;
	
	private int EachHadRollCount;
	
	private bool IsNext;
	
	private bool IsDoing;
	
	private LuaTable NumberRes;
	
	private Dictionary<int, int> NumberResDic;
	
	public UIEventListener.VoidDelegate CallBack;
	
	// Update is called once per frame
	void Update ()
	{
		// IsNext is cleared right after the coroutine starts, and RollUpdate only raises it again
		// after its waits, so only one digit animates at a time.
		if(IsDoing && IsNext)
		{
			StartCoroutine(RollUpdate());
			IsNext = false;
		}
	}
	
	//LuaTable Numberres, Dictionary<int int> 数字对应的图集，当配置里面没配置数字时调用
	public void PlayRollEffect(int Value, LuaTable _NumberRes, Dictionary<int, int> _NumberResDic = null, object Call = null)
	{
		// A new value arriving mid-roll stops the old coroutine first, so two rolls never write to
		// the same sprites.
		if(IsDoing)
		{
			StopAllCoroutines();
			IsDoing = false;
			IsNext = false;
		}
		
		// For example, 305 becomes "305" with NumberLen 3, so the first three children are shown
		// and the rest are hidden.
		PlayValue = Value.ToString();
		NumberLen = PlayValue.Length;
		CurRollIndex = 0;
		IsNext = true;
		
		IsDoing = true;
		
		NumberRes = _NumberRes;
		
		NumberResDic = _NumberResDic;
		
		int Index = 0;
		
		if(Sprites.Count < 1)
		{
			for (int i=0, imax=transform.childCount; i<imax; ++i)
			{
				Sprites.Add(transform.GetChild(i).GetComponent<UISprite>());
			}
		}
		
		foreach(var sprite in Sprites)
		{
			Index += 1;
			if(Index <= NumberLen)
			{
				sprite.gameObject.SetActive(true);
			}
			else
			{
				sprite.gameObject.SetActive(false);
			}
		}
		
		// When Call is null, the CallBack from an earlier play is kept.
		if(Call != null)
		{
			if(Call is LuaFunction)
			{
				CallBack = (go) =>
				{
					((LuaFunction)Call).Call();
				};
			}
			else
			{
				CallBack = Call as UIEventListener.VoidDelegate;	
			}
		}
	}
	
	public void IgnoreRoll()
	{
		IsDoing = false;
		int Index = 0;
		foreach(var sprite in Sprites)
		{
			Index += 1;
		}
	
	}
	
	private IEnumerator RollUpdate()
	{
		if(CurRollIndex >= NumberLen)
		{
			StopAllCoroutines();
			IsDoing = false;
			IsNext = false;
		}
		else
		{
		if(NumberRes != null)
				{
					int RandomVal = UnityEngine.Random.Range(0, 1);
					
					Sprites[CurRollIndex].spriteName = NumberRes[RandomVal].ToString();
					
					yield return new WaitForSeconds(0.02f);
					
					RandomVal = UnityEngine.Random.Range(2, 3);
					
					Sprites[CurRollIndex].spriteName = NumberRes[RandomVal].ToString();
					
					yield return new WaitForSeconds(0.02f);
					
					RandomVal = UnityEngine.Random.Range(4, 5);
					
					Sprites[CurRollIndex].spriteName = NumberRes[RandomVal].ToString();
					
					yield return new WaitForSeconds(0.02f);
					
					RandomVal = UnityEngine.Random.Range(6, 7);
					
					Sprites[CurRollIndex].spriteName = NumberRes[RandomVal].ToString();
					
					yield return new WaitForSeconds(0.02f);
					
					RandomVal = UnityEngine.Random.Range(8, 9);
					
					Sprites[CurRollIndex].spriteName = NumberRes[RandomVal].ToString();
					
					yield return new WaitForSeconds(0.02f);
		
					// The digit character is parsed back to an int and used as the key into the
					// name table; for "305" at index 1 that key is 0.
					Sprites[CurRollIndex].spriteName = NumberRes[int.Parse(PlayValue.Substring(CurRollIndex, 1))].ToString();

				
				
				if((CurRollIndex + 1) < NumberLen)
				{
					CurRollIndex += 1;
					IsNext = true;
				}
				else
				{
					// The one-second pause keeps the final number visible before the callback
					// runs.
					yield return new WaitForSeconds(1.0f);
					
					if(CallBack != null)
					{
						CallBack(this.gameObject);
					}
				}
			}
			else
			{
				int RandomVal = UnityEngine.Random.Range(0, 1);
				// Same sequence as the table branch, keyed through the dictionary, so every key
				// used here must be present in it.
				Sprites[CurRollIndex].spriteName = NumberResDic[RandomVal].ToString();
				yield return new WaitForSeconds(0.02f);
				RandomVal = UnityEngine.Random.Range(2, 3);
				Sprites[CurRollIndex].spriteName = NumberResDic[RandomVal].ToString();
				yield return new WaitForSeconds(0.02f);
				RandomVal = UnityEngine.Random.Range(4, 5);
				Sprites[CurRollIndex].spriteName = NumberResDic[RandomVal].ToString();
				yield return new WaitForSeconds(0.02f);
				RandomVal = UnityEngine.Random.Range(6, 7);
				Sprites[CurRollIndex].spriteName = NumberResDic[RandomVal].ToString();
				yield return new WaitForSeconds(0.02f);
				RandomVal = UnityEngine.Random.Range(8, 9);
					Sprites[CurRollIndex].spriteName = NumberResDic[RandomVal].ToString();
				yield return new WaitForSeconds(0.02f);
	
				Sprites[CurRollIndex].spriteName = NumberResDic[int.Parse(PlayValue.Substring(CurRollIndex, 1))].ToString();

				if((CurRollIndex + 1) < NumberLen)
				{
					CurRollIndex += 1;
					IsNext = true;
				}
				else
				{
					yield return new WaitForSeconds(1.0f);
					
					if(CallBack != null)
					{
						CallBack(this.gameObject);
					}
				}
			}
			
		}

	}
}
