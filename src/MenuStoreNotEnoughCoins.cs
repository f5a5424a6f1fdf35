/*
 * Controls the "not enough coins" popup and the particle effect behind it. Each time the object is
 * enabled the popup is hidden.
 */
using UnityEngine;

public class MenuStoreNotEnoughCoins : MonoBehaviour
{
	public GameObject notEnoughCoins;
	public GameObject particleEffect;

	#region Private methods
	
	private void OnEnable()
	{
		notEnoughCoins.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Hides the particle effect while the popup is showing.
	/// </summary>
	public void ShowPopup()
	{
		notEnoughCoins.SetActiveRecursively(true);
		particleEffect.SetActiveRecursively(false);
	}
	
	public void CancelPopup()
	{
		notEnoughCoins.SetActiveRecursively(false);
		particleEffect.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Unlike CancelPopup, this leaves the particle effect switched off.
	/// </summary>
	public void CancelToCoins()
	{
		notEnoughCoins.SetActiveRecursively(false);
	}
	#endregion Private methods
}
