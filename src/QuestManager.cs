// The "Prefabs/QuestManager" component, kept across scenes under the Director: holds every quest
// and announces the newly achieved ones, one after another.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PriveLio.Quest
{
	public class QuestManager : MonoBehaviour
	{
		/// <summary>
		/// Each handler returns a coroutine, and the announcement loop runs every handler's
		/// coroutine to its end, one after another, for each queued quest.
		/// </summary>
		public static Func<Quest, IEnumerator> OnAchievedQuest;
		public static readonly List<Quest> Quests = new List<Quest>();

		static QuestManager instance;
		readonly Queue<Quest> achieved = new Queue<Quest>();

		/// <summary>Whether an achieved quest waits to be claimed.</summary>
		public static bool HasUnclaimed
		{
			get { return Quests.Exists(q => q.State == STATE.ACHIEVED); }
		}

		void Awake()
		{
			instance = this;
			Quests.Clear();
			// Creates one of each non-abstract Quest subclass in the assembly through its
			// parameterless constructor.
			foreach (Type type in typeof(Quest).Assembly.GetTypes())
			{
				if (type.IsSubclassOf(typeof(Quest)) && !type.IsAbstract)
					Quests.Add((Quest)Activator.CreateInstance(type));
			}
			Quests.Sort((a, b) => a.GroupIndex != b.GroupIndex ? a.GroupIndex - b.GroupIndex : a.Index - b.Index);
			foreach (Quest quest in Quests)
				quest.Init();
		}

		public static void Announce(Quest quest)
		{
			if (instance == null)
				return;
			instance.achieved.Enqueue(quest);
			// A count of one means the queue was empty and no loop was running, so one starts;
			// otherwise the running loop reaches this quest.
			if (instance.achieved.Count == 1)
				instance.StartCoroutine(instance.CoAnnounce());
		}

		IEnumerator CoAnnounce()
		{
			while (achieved.Count > 0)
			{
				if (OnAchievedQuest != null)
				{
					foreach (Func<Quest, IEnumerator> handler in OnAchievedQuest.GetInvocationList())
						yield return StartCoroutine(handler(achieved.Peek()));
				}
				// The quest is dequeued only after its handlers finish, so the count stays above
				// zero while the loop runs and Announce starts no second loop.
				achieved.Dequeue();
			}
		}
	}
}
