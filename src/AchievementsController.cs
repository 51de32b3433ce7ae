/*
 * Turns a run's timer, score and multiplier into achievement unlocks and progress steps on a game
 * service. CheckAchievementsDeath takes the run's timer and checks tiered counters, timer patterns
 * and timer ranges. CheckAchievementsLive takes a score and multiplier and unlocks threshold
 * achievements. Both go through three helpers that each test the service connection first, so
 * while disconnected every read returns 0 and every unlock or step is dropped.
 */
using UnityEngine;
using System;
using System.Globalization;

using CodeStage.AntiCheat.ObscuredTypes;

public class AchievementsController : MonoBehaviour {

	public void CheckAchievementsDeath(float mainTimer){
		
		// Its just a beginning
		if(AchievementProgress("its_just_a_beginning") != 100){
			incrementAchievement(10, "its_just_a_beginning");
		}

		// Play Hard - Go Pro
		if(AchievementProgress("its_just_a_beginning") == 100 && AchievementProgress("play_hard_go_pro") != 100){
			incrementAchievement(2, "play_hard_go_pro");
		}
		
		// OMG
		if(AchievementProgress("play_hard_go_pro") == 100 && AchievementProgress("oh_god") != 100){
			incrementAchievement(1, "oh_god");
		}

		// Zen
		if(AchievementProgress("oh_god") == 100 && AchievementProgress("zen") != 100){
			incrementAchievement(0.2F, "zen");
		}

		// Trying to prove
		if(AchievementProgress("zen") == 100 && AchievementProgress("trying_to_prove") != 100){
			incrementAchievement(0.1F, "trying_to_prove");
		}
		
		// Huh, too simple
		if(Mathf.RoundToInt(mainTimer) == 0 && AchievementProgress("huh_too_simple") != 100){
			reportAchievement("huh_too_simple");
		}
		
		// Integer
		if(mainTimer.ToString("F1", CultureInfo.InvariantCulture).Contains(".0") && mainTimer >= 1.0F && AchievementProgress("integer") != 100){
			reportAchievement("integer");
		}
		
		// 2048
		if(mainTimer > 2048.0F && mainTimer < 2049.0F && AchievementProgress("2048") != 100){
			reportAchievement("2048");
		}
		
		// Time to play
		if(ObscuredPrefs.GetInt("Runs") == 1){
			reportAchievement("time_to_play");
		}
		
		// incremental
		if(mainTimer >= 10 && mainTimer <= 50) {incrementAchievement(10, "time_out");}
		if(mainTimer > 50 && mainTimer <= 250) {incrementAchievement(2, "you_shall_not_pass");}
		if(mainTimer > 250 && mainTimer <= 1000) {incrementAchievement(1, "o_rly");}
		if(mainTimer > 1000 && mainTimer <= 9999) {incrementAchievement(0.5F, "fuuuuuuuu");}
	}
	
	public void CheckAchievementsLive(float score, int xscore){
		
		// The thresholds stack and do not check progress, so a score of 600 reports five unlocks
		// on every call.
		if(score >= 10){reportAchievement("not_bad");}
		if(score >= 50){reportAchievement("hell_yeah");}
		if(score >= 100){reportAchievement("like_a_boss");}
		if(score >= 250){reportAchievement("whos_your_daddy");}
		if(score >= 500){reportAchievement("im_your_daddy");}
		if(score >= 1000){reportAchievement("yes_boss");}
		if(score >= 2000){reportAchievement("second_to_mars");}
		if(score >= 5000){reportAchievement("just_a_little_harder");}
		if(score >= 9999){reportAchievement("finger_master");}
		
		if(xscore >= 8 && AchievementProgress("x_man") != 100){reportAchievement("x_man");}
		if(xscore >= 16 && AchievementProgress("xxx") != 100){reportAchievement("xxx");}
		if(xscore == 32 && AchievementProgress("xombo") != 100){reportAchievement("xombo");}
		
		if(ObscuredPrefs.GetBool("DUET")){
			reportAchievement("duet");	
		}
	}
	
	void reportAchievement(string ach){
		if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			UM_GameServiceManager.instance.UnlockAchievement(ach);
		}
	}
	
	float AchievementProgress (string ach){
		float progress = 0;
		if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			progress = UM_GameServiceManager.instance.GetAchievementProgress(ach);
		}
		return progress;
	}
	
	/// <summary>
	/// Reads the stored progress and sends progress plus val, so the service receives the new total
	/// rather than the step.
	/// </summary>
	void incrementAchievement(float val, string ach){
		if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			float pr = UM_GameServiceManager.instance.GetAchievementProgress(ach);
			UM_GameServiceManager.instance.IncrementAchievement(ach, pr + val);
		}	
	}
	
	
	static bool TryToParse(string value)
	{
		int number;
		bool result = Int32.TryParse(value, out number);
		if (result) {
			return true;
		} else {
			return false;
		}
	}
}
