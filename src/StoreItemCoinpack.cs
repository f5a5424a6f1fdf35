/*
 * A store row for the coin pack at index in UFOCoinPurchase.coinItems. It fills its labels on
 * enable and buys one pack on click. Both steps do nothing while coinItems is null.
 */
using UnityEngine;

public class StoreItemCoinpack : MonoBehaviour
{

    public int index = 0;
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public UILabel buttonLabel;

    void OnEnable()
    {
        if (UFOCoinPurchase.coinItems == null)
            return;

        descriptionLabel.text = UFOCoinPurchase.coinItems[index].description;
        buttonLabel.text = UFOCoinPurchase.coinItems[index].buttonText;
    }

    /// <summary>
    /// Starts a purchase of quantity 1, then shows the store's wait screen.
    /// </summary>
    void OnButtonClick()
    {
        if (UFOCoinPurchase.coinItems == null)
            return;

        UFOCoinPurchase.coinItems[index].Purchase(1);
        MainMenuStore.instance.ShowWaitScreen(true);
    }
}
