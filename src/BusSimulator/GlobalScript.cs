/*
 * Holds state shared by every scene. The chosen level, game state and sound switch live only in
 * memory, while the highest unlocked level persists through PlayerPrefs.
 */
using UnityEngine;

namespace BusSimulator{
	public class GlobalScript {
		public enum GameState{
			MainMenu, QuitMenu , LevelSelectMenu , InGame , PauseMenu , BusStop , other
		}
	
		public static int currentLevel ;
		
		public static bool heyZapState = false ;
		
		public  static GameState gameState;
		
		public static bool soundState = true ;
		
	
		
		public static void SetMaxLevelNo(int levelno){
			PlayerPrefs.SetInt("MaxLevelNo" , levelno);
		}
		public static int GetMaxLevelNo(){
			// PlayerPrefs returns 0 when the key was never written, and SplashScene treats that as
			// level 1.
			return PlayerPrefs.GetInt("MaxLevelNo");
		}
		
	}
	
}
