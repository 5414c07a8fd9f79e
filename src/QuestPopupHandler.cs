// The quest list the world overlay's quest button opens: one QuestItem for each quest, in order.
using System.Collections.Generic;
using UnityEngine;
using PriveLio;
using PriveLio.Quest;

public class QuestPopupHandler : MonoBehaviour, IPopupWnd
{
	public Transform list;

	readonly List<QuestItem> items = new List<QuestItem>();

	public void DoDataExchange() {}

	public void OnEnterPopup(object param)
	{
		for (int i = 0; i < QuestManager.Quests.Count; i++)
		{
			if (items.Count <= i)
				items.Add(BMPool.GetItem<QuestItem>("QuestItem", list));
			items[i].transform.localPosition = new Vector3(0f, -2f * i, 0f);
			items[i].SetData(QUEST_TYPE.NORMAL, QuestManager.Quests[i]);
		}
	}

	public void OnLeavePopup() {}

	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup("QuestPopup");
	}

	void OnEscape()
	{
		OnClickClose(null);
	}
}
