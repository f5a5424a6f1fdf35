/*
 * The saucers that can be bought, as indices for InventoryKeeper.ufoUnlocked (0 is the free one).
 */
public static class eUnlockableUFOs {
	public const int Nick = 1;
	public const int Andres = 2;
	public const int Marc = 3;
	public const int Tania = 4;
}
