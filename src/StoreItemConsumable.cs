/*
 * A view for a consumable store item. It fills its labels from values set by whatever calls it,
 * and keeps the last count it was given.
 */
using UnityEngine;

public class StoreItemConsumable : MonoBehaviour
{
	
	#region GameObjects
	public UILabel buttonLabel;
	public UILabel itemCount;
	public UILabel itemDescrption;
	public UILabel itemName;
	#endregion
	
	#region Storage
	int count;
	#endregion
	
	#region Public methods
	
	public void SetCoinValue(int coinCost)
	{
		buttonLabel.text = coinCost.ToString();
	}
	
	public void SetItemCount(int n)
	{
		count = n;
		itemCount.text = n.ToString();
	}
	
	public void SetDescription(string desc)
	{
		itemDescrption.text = desc;
	}
	
	public void SetName(string name)
	{
		itemName.text = name;
	}

	#endregion
}
