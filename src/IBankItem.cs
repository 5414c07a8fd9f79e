using UnityEngine;

// An entry of the store's bank list.
public interface IBankItem
{
	bool IsActive { get; }
	string ItemKey { get; }
	int RewardCount { get; }
	Transform TF { get; }
	void UpdateItem();
}
