using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace WelbeVel.Rateme
{
	// 关卡检测器
	public class RatemeLevelHandler : MonoBehaviour
	{
		
		public const  string nowShowRatemeCountPrefsKey="nowShowRateme";
		public const  string preLevelPrefsKey="preLevel";
		public const  string nowLevelPrefsKey="nowLevel";

		public int showRatemeLevelInterval=3;
		public bool countLevelOnlyCurrentPlay=true;

		public int showRatemeCountLimit=2;
		public bool countLimitOnlyCurrentPlay=true;

		//Save old time before modification
		public float oldShowAgainTime=-1;


		//当前状态
		public List<string> preLevelIds=new List<string>();
		public List<string> nowLevelIds=new List<string>();


		private static RatemeLevelHandler instance = null;
		public static RatemeLevelHandler Instance
		{
			get
			{
				return GetInstance();
			}
		}

		/// <summary>
		/// Returns the cached field without lookup, so it stays null until GetInstance has run.
		/// </summary>
		public static RatemeLevelHandler UnSafeInstance
		{
			get
			{
				return instance;
			}
		}

		public static RatemeLevelHandler GetInstance()
		{
			if(instance == null)
			{
				// Looked up on the RatemeHandler's GameObject, so it stays null if the component
				// sits on another object.
				instance=RatemeHandler.GetInstance().gameObject.GetComponent<RatemeLevelHandler>();
			}
			return instance;
		}

		// Use this for initialization
		void Start ()
		{
			CheckLevelTrigger();
		}

		/// <summary>
		/// Completes the level.
		/// </summary>
		/// <param name="levelId">Level identifier.</param>
		public void CompleteLevel(string levelId)
		{
			// Each level id counts once. Ids must not contain commas, since the list is stored
			// comma-joined.
			if(!nowLevelIds.Contains(levelId))
			{
				nowLevelIds.Add(levelId);
                PlayerPrefs.SetString(nowLevelPrefsKey, List2String(nowLevelIds));
				CheckLevelTrigger();
			}
		}

        [ContextMenu("CheckLevelTrigger")]
        void CheckLevelTrigger()
		{
            // Reloads both lists from PlayerPrefs, replacing what is in memory.
            String2List(ref nowLevelIds, PlayerPrefs.GetString(nowLevelPrefsKey, ""));
            String2List(ref preLevelIds, PlayerPrefs.GetString(preLevelPrefsKey, ""));

            if (oldShowAgainTime < 0)
				//Save old time before modification
				oldShowAgainTime = RatemeHandler.Instance.ShowAgainTime;

            // 达成减少展示时间条件
            if (nowLevelIds.Count >= preLevelIds.Count + showRatemeLevelInterval
                && PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey, 0) < showRatemeCountLimit)
			{
                // Reached when completed ids exceed the baseline by the interval and fewer than
                // showRatemeCountLimit prompts were counted. With 4 baseline ids and an interval
                // of 3, this needs 7. The prompt may then show at once; the saved time comes back
                // once the condition no longer holds.
                RatemeHandler.Instance.ShowAgainTime = 0;
			}
            else
                RatemeHandler.Instance.ShowAgainTime = oldShowAgainTime;
		}

		public void OnDestroy()
		{
			//在场景重新加载时，没有完成关卡的情况下显示了，说明本次没有完成，需要重置达成条件。寄托给下一次
			if(this==GetInstance())
			{
				// Makes the levels done so far the baseline, so the next session must complete
				// showRatemeLevelInterval new ones.
				if(countLevelOnlyCurrentPlay)
				{
					UpdatePreLevel();
				}
				if(countLimitOnlyCurrentPlay)
				{
					PlayerPrefs.SetInt(nowShowRatemeCountPrefsKey,0);
				}
			}
		}


		/// <summary>
		/// Updates the pre level.
		/// </summary>
		public  void UpdatePreLevel()
		{
            PlayerPrefs.SetString(preLevelPrefsKey, PlayerPrefs.GetString(nowLevelPrefsKey, ""));
		}

		/// <summary>
		/// Adds the show rate me.
		/// </summary>
		public void AddShowRateMe()
		{
            PlayerPrefs.SetInt(nowShowRatemeCountPrefsKey, PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey, 0) + 1);
		}


		public void OnShowRateMe()
		{
			// The baseline moves first, so the re-check below starts the interval over from the
			// levels already done.
			UpdatePreLevel();
			AddShowRateMe();
			CheckLevelTrigger();
		}

		/// <summary>
		/// 重置计数,用于测试
		/// </summary>
		[ContextMenu("Reset")]
		public void Reset()
		{
			PlayerPrefs.DeleteKey(nowShowRatemeCountPrefsKey);
			PlayerPrefs.DeleteKey(preLevelPrefsKey);
			PlayerPrefs.DeleteKey(nowLevelPrefsKey);
		}

		/// <summary>
		/// 将字符列表组合为字符串(000，111，222)
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="array">Array.</param>
		public string List2String(List<string> array)
		{
			string result="";
			if(array!=null&&array.Count>0)
			{
				for(int i=0;i<array.Count;i++)
				{
					result+=array[i]+ ",";
				}
				// Drops the trailing comma, so {"a","b"} gives "a,b". A null or empty list gives
				// "".
				result=result.Substring(0,result.Length-1);
			}
			return result;
		}

		/// <summary>
		/// 将指定分割类型的字符串分割为字符数组
		/// </summary>
		/// <returns>The array.</returns>
		/// <param name="str">String.</param>
		public string[] String2Array(string str)
		{
			return 	str.Split(',');
		}

		/// <summary>
		/// 将制定分割类型的字符串转换为字符列表
		/// </summary>
		/// <returns>The list.</returns>
		/// <param name="str">String.</param>
		public void String2List(ref List<string> array,string str)
		{
			array.Clear();
			array.AddRange(String2Array(str));
			// Splitting "" yields one empty entry, and removing it turns an empty pref into an
			// empty list. Only a leading empty entry is removed.
			if(string.IsNullOrEmpty(array[0]))
			{
				array.RemoveAt(0);
			}
		}
	}
}
