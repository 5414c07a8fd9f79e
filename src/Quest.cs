// An achievement: each subclass says what it asks for; the state is kept in PlayerPrefs under ID.
using UnityEngine;

namespace PriveLio.Quest
{
	public abstract class Quest
	{
		public abstract int GroupIndex { get; }
		public abstract int Index { get; }
		public abstract string Title { get; }
		public abstract string Description { get; }
		public abstract string RewardItemName { get; }
		public abstract int RewardCount { get; }
		public abstract string ID { get; }
		protected abstract bool IsAchieved { get; }
		public abstract void BeginTracking();
		public abstract void EndTracking();

		/// <summary>
		/// Only the next state is taken (TRACKING, ACHIEVED, REWARDED), so a state never goes back
		/// and the reward is given once: on the move to REWARDED. A new ACHIEVED is announced.
		/// </summary>
		public STATE State
		{
			get { return (STATE)PlayerPrefs.GetInt(ID, (int)STATE.TRACKING); }
			set
			{
				if (value != State + 1)
					return;
				EndTracking();
				PlayerPrefs.SetInt(ID, (int)value);
				if (value == STATE.REWARDED)
				{
					Wallet.Gain(RewardItemName, RewardCount, "quest");
					Wallet.Save();
				}
				else
				{
					QuestManager.Announce(this);
				}
			}
		}

		/// <summary>At start: a quest done while nobody tracked it is marked achieved without an announcement.</summary>
		public void Init()
		{
			if (State != STATE.TRACKING)
				return;
			if (IsAchieved)
				PlayerPrefs.SetInt(ID, (int)STATE.ACHIEVED);
			else
				BeginTracking();
		}
	}
}
