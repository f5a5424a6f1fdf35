// The rules that purchases, stats and every text rest on: stored ints and the string pack.
using System;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>
	/// Each check runs inside its own Game, so the data files it writes land in a temporary folder
	/// of their own and are removed at the end.
	/// </summary>
	public class DataTests {

		[Fact]
		public void SavedIntIsReadBackByANewFileAndDeleteAllEmptiesOnlyThatFile() {
			using (Game game = new Game()) {
				GRDataFile file = new GRDataFile("PlayerData");
				GRHiddenInt coins = new GRHiddenInt(file, "coins");
				coins.Value += 250;
				coins.Save();
				// GRHiddenInt.Save alone leaves the stored file unchanged: a new GRDataFile named
				// PlayerData still reads 0 until file.Save writes it, and then reads 250.
				Assert.Equal(0, new GRHiddenInt(new GRDataFile("PlayerData"), "coins").Value);
				file.Save();
				Assert.Equal(250, new GRHiddenInt(new GRDataFile("PlayerData"), "coins").Value);

				GRDataFile other = new GRDataFile("Bestiary");
				GRHiddenInt sheep = new GRHiddenInt(other, "sheep");
				sheep.Value = 3;
				sheep.Save();
				other.Save();
				// DeleteAll on PlayerData empties only that file, so coins drops to 0 while sheep,
				// saved through the Bestiary file, still reads 3.
				file.DeleteAll();
				Assert.Equal(0, new GRHiddenInt(new GRDataFile("PlayerData"), "coins").Value);
				Assert.Equal(3, new GRHiddenInt(new GRDataFile("Bestiary"), "sheep").Value);
			}
		}

		[Fact]
		public void StringPackHasOneTextForEveryKey() {
			GRLocalizationPack pack = Resources.Load("Lang_EN", typeof(GRLocalizationPack)) as GRLocalizationPack;
			Assert.NotNull(pack);
			Array ids = Enum.GetValues(typeof(GRLang.langID));
			// The pack must hold exactly one string per langID value, and each lookup must give a
			// non-empty text; the id's name is the failure message.
			Assert.Equal(ids.Length, pack.localStrings.Length);
			foreach (GRLang.langID id in ids) { Assert.False(string.IsNullOrEmpty(GRLanguage.GetString(id)), id.ToString()); }
			// PERCENT_COMPLETE keeps its %0 placeholder, which the objectives check fills through
			// the three-argument GetString.
			Assert.Contains("%0", GRLanguage.GetString(GRLang.langID.PERCENT_COMPLETE));
		}
	}
}
