// The quest manager component, kept across scenes under the Director; the quests come later.
using UnityEngine;

namespace PriveLio.Quest
{
	public class QuestManager : MonoBehaviour
	{
	}
}
