/*
 * Gives typed access to localisation terms. Every property passes a fixed term key to Get, which
 * asks LocalizationManager for the translation in the current language. Nothing is cached, so each
 * read reflects any language change made since the last read. Read a property when the text is
 * displayed rather than keeping the returned string.
 */
namespace I2.Loc
{
	public static class ScriptLocalization
	{
		/// <summary>
		/// FixForRTL is passed through unchanged. The properties below always use the default of
		/// false, so code that needs it for right-to-left text must call Get directly with the
		/// term.
		/// </summary>
		public static string Get( string Term, bool FixForRTL = false ) { return LocalizationManager.GetTermTranslation (Term, FixForRTL); }

		public static string Challenge { get{ return Get ("Challenge"); } }
		public static string Cheater_Header { get{ return Get ("Cheater_Header"); } }
		public static string Cheater_Message { get{ return Get ("Cheater_Message"); } }
		/// <summary>
		/// The term contains "?", which an identifier cannot, so the property name ends in an
		/// underscore instead.
		/// </summary>
		public static string Continue_ { get{ return Get ("Continue?"); } }
		public static string Credit { get{ return Get ("Credit"); } }
		public static string Credits { get{ return Get ("Credits"); } }
		public static string Disabled { get{ return Get ("Disabled"); } }
		public static string Enabled { get{ return Get ("Enabled"); } }
		public static string Error_Header { get{ return Get ("Error_Header"); } }
		public static string Error_Message { get{ return Get ("Error_Message"); } }
		/// <summary>
		/// The term has a space, which becomes an underscore in the name. Renaming the property
		/// does not change the key it looks up.
		/// </summary>
		public static string eurof35_SDF { get{ return Get ("eurof35 SDF"); } }
		public static string Everyplay_WatchReplay { get{ return Get ("Everyplay_WatchReplay"); } }
		public static string Exit_Header { get{ return Get ("Exit_Header"); } }
		public static string Exit_Message { get{ return Get ("Exit_Message"); } }
		public static string Font { get{ return Get ("Font"); } }
		public static string Free { get{ return Get ("Free"); } }
		public static string Game_BestScore { get{ return Get ("Game_BestScore"); } }
		public static string Game_NEW { get{ return Get ("Game_NEW"); } }
		/// <summary>
		/// This key and IAP_Question below differ in case as written, and each property passes its
		/// own spelling unchanged.
		/// </summary>
		public static string iAP_Message { get{ return Get ("iAP_Message"); } }
		public static string IAP_Question { get{ return Get ("IAP_Question"); } }
		public static string Loading { get{ return Get ("Loading"); } }
		public static string Loading_Headphones { get{ return Get ("Loading_Headphones"); } }
		public static string Loading_Message { get{ return Get ("Loading_Message"); } }
		/// <summary>
		/// These are ten numbered terms, 0 to 9. No array is kept, so code that picks one by index
		/// can build the key and call Get.
		/// </summary>
		public static string Lost_Text0 { get{ return Get ("Lost_Text0"); } }
		public static string Lost_Text1 { get{ return Get ("Lost_Text1"); } }
		public static string Lost_Text2 { get{ return Get ("Lost_Text2"); } }
		public static string Lost_Text3 { get{ return Get ("Lost_Text3"); } }
		public static string Lost_Text4 { get{ return Get ("Lost_Text4"); } }
		public static string Lost_Text5 { get{ return Get ("Lost_Text5"); } }
		public static string Lost_Text6 { get{ return Get ("Lost_Text6"); } }
		public static string Lost_Text7 { get{ return Get ("Lost_Text7"); } }
		public static string Lost_Text8 { get{ return Get ("Lost_Text8"); } }
		public static string Lost_Text9 { get{ return Get ("Lost_Text9"); } }
		public static string Menu_BestScore { get{ return Get ("Menu_BestScore"); } }
		public static string Menu_Credits { get{ return Get ("Menu_Credits"); } }
		public static string Menu_LastScore { get{ return Get ("Menu_LastScore"); } }
		public static string Menu_Multiplier { get{ return Get ("Menu_Multiplier"); } }
		public static string No { get{ return Get ("No"); } }
		public static string Premium { get{ return Get ("Premium"); } }
		/// <summary>
		/// These are four numbered terms, 0 to 3.
		/// </summary>
		public static string Push_0 { get{ return Get ("Push_0"); } }
		public static string Push_1 { get{ return Get ("Push_1"); } }
		public static string Push_2 { get{ return Get ("Push_2"); } }
		public static string Push_3 { get{ return Get ("Push_3"); } }
		/// <summary>
		/// These are nine numbered terms, 0 to 8. A key outside this range has no property here and
		/// must go through Get.
		/// </summary>
		public static string Rank_0 { get{ return Get ("Rank_0"); } }
		public static string Rank_1 { get{ return Get ("Rank_1"); } }
		public static string Rank_2 { get{ return Get ("Rank_2"); } }
		public static string Rank_3 { get{ return Get ("Rank_3"); } }
		public static string Rank_4 { get{ return Get ("Rank_4"); } }
		public static string Rank_5 { get{ return Get ("Rank_5"); } }
		public static string Rank_6 { get{ return Get ("Rank_6"); } }
		public static string Rank_7 { get{ return Get ("Rank_7"); } }
		public static string Rank_8 { get{ return Get ("Rank_8"); } }
		public static string Ranks_New { get{ return Get ("Ranks_New"); } }
		public static string Ranks_Number { get{ return Get ("Ranks_Number"); } }
		public static string Ranks_Use { get{ return Get ("Ranks_Use"); } }
		public static string RateUs_Header { get{ return Get ("RateUs_Header"); } }
		public static string RateUs_Later { get{ return Get ("RateUs_Later"); } }
		public static string RateUs_Message { get{ return Get ("RateUs_Message"); } }
		public static string RateUs_Never { get{ return Get ("RateUs_Never"); } }
		public static string RateUs_Rate { get{ return Get ("RateUs_Rate"); } }
		public static string Restore { get{ return Get ("Restore"); } }
		public static string Settings_Enemy { get{ return Get ("Settings_Enemy"); } }
		public static string Settings_Inversion { get{ return Get ("Settings_Inversion"); } }
		public static string Settings_Language { get{ return Get ("Settings_Language"); } }
		public static string Settings_Multiplier { get{ return Get ("Settings_Multiplier"); } }
		public static string Settings_Music { get{ return Get ("Settings_Music"); } }
		public static string Settings_Player { get{ return Get ("Settings_Player"); } }
		public static string Settings_Sound { get{ return Get ("Settings_Sound"); } }
		public static string Settings_Vibration { get{ return Get ("Settings_Vibration"); } }
		public static string Sharing { get{ return Get ("Sharing"); } }
		public static string Sharing_Message { get{ return Get ("Sharing_Message"); } }
		public static string Stats_Bad { get{ return Get ("Stats_Bad"); } }
		public static string Stats_BestScore { get{ return Get ("Stats_BestScore"); } }
		public static string Stats_Deaths { get{ return Get ("Stats_Deaths"); } }
		public static string Stats_GameTime { get{ return Get ("Stats_GameTime"); } }
		public static string Stats_GameTime_H { get{ return Get ("Stats_GameTime_H"); } }
		public static string Stats_GameTime_M { get{ return Get ("Stats_GameTime_M"); } }
		public static string Stats_GameTime_S { get{ return Get ("Stats_GameTime_S"); } }
		public static string Stats_Good { get{ return Get ("Stats_Good"); } }
		public static string Stats_Suicides { get{ return Get ("Stats_Suicides"); } }
		public static string Tutorial_Bad { get{ return Get ("Tutorial_Bad"); } }
		public static string Tutorial_Bonuses_Header { get{ return Get ("Tutorial_Bonuses_Header"); } }
		public static string Tutorial_Good { get{ return Get ("Tutorial_Good"); } }
		public static string Tutorial_Header { get{ return Get ("Tutorial_Header"); } }
		public static string Tutorial_Rule { get{ return Get ("Tutorial_Rule"); } }
		public static string Yes { get{ return Get ("Yes"); } }
	}
}
