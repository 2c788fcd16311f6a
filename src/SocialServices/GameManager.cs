using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;

using System.Linq;
using System;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.SocialPlatforms;

namespace SocialServices {
	/**<summary>Controlador general del juego.</summary>
	 */
	public class GameManager {
		/**<summary>Instancia global del gestor del juego.</summary>
		 */
		public static GameManager instance;

		/// <summary>
		/// Guards against a second Authenticate while the sign-in callback is still pending.
		/// </summary>
		public bool mAuthenticating;
		public bool mSaving;
		
		/** Saved game control */
		private string mAutoSaveName = "game-progress-file";

		
		/**<summary>Currency</summary>
		 */
		public int currency = 100;

		
		/**Inicializa instancia a partir del controlador
		 */
		public GameManager() {
		/*****************
		 * GPLAY SERVICES *
		 *****************/
			instance = this;

			// debug log of the platform enabled
			PlayGamesPlatform.DebugLogEnabled = true;
			
			// Activate the Google Play Games platform
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.EnableSavedGames()
					.Build();
				
			// Activate makes PlayGamesPlatform the Social.Active, which every cast to
			// PlayGamesPlatform in this class relies on.
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.Activate();
			
			// Override UI elements for our own leaderboards
			((PlayGamesPlatform) Social.Active).SetDefaultLeaderboardForUI(
				"LEADERBOARD_ID");
		
		
		/***********************
		 * NORMAL INICIALIZER *
		 ***********************/
		
			MarketContentController.instance.LoadFromDisk();
			TerrainContentController.instance.LoadFromDisk();
			VirtualCurrency.instance.LoadFromDisk();
			
			// Automatic sign-in at startup happens only after an earlier sign-in succeeded; the
			// flag is written in the Authenticate callback.
			if (PlayerPrefs.GetInt ("GplayAuthenticationDone", 0) == 1) {
				Authenticate(); // autentificarte
			}
		}
		
		/**<summary>Indica si hay una cuenta de juegos conectada actualmente.</summary>*/
		public bool Authenticated {
			// Reads Social.Active, so it is meaningful only after the constructor has activated
			// the platform.
			get { return Social.Active.localUser.authenticated; }
		}
		
		/**Guarda los datos localmente (en disco) y en el cloud.
		 */
		public void SaveProgress() {
			SaveToDisk();
			// Guardado en el Cloud
			SaveToCloud(mAutoSaveName);
		}
		
		/** save into disk */
		public void SaveToDisk() {
			MarketContentController.instance.SaveToDisk ();
			TerrainContentController.instance.SaveToDisk ();
			VirtualCurrency.instance.SaveToDisk ();
		}
		/** cloud side
		 *********************/
		/**Requiere que no se haya autenticado antes e inicia el proceso de registro, tanto en el caso de que el usuario tenga que entrar en su cuenta o no.
		 */
		public void Authenticate() {
			// Check that we are not already authenticated before proceeding...
			if (Authenticated || mAuthenticating) {
				Debug.LogWarning ("Ignoring repeated call to Authenticate().");
				return;
			}
			
			// Users are anonymous until we authenticate.
			// So let's authenticate!
			// This will trigger the login screen unless the user has already authorized the app
			// in the past.
			mAuthenticating = true;
			
			// Sign in (anonymous at first)
			Social.localUser.Authenticate((bool success) => {
				
				// Done authenticating
				mAuthenticating = false;
				
				// Note if this is the first time we authenticate or not.
				if (PlayerPrefs.GetInt ("GplayAuthenticationDone", 0) == 0) {
					// This block runs only while the flag is 0. A failed sign-in writes 0 again,
					// so it repeats next time; success writes 1, so the first-time score post and
					// cloud load happen once.
					PlayerPrefs.SetInt ("GplayAuthenticationDone", (success? 1 : 0)); // para que aunque no hagas el merge ya no se intente contra el disco
					OneSignal.SendTag("GPlayAuthenticated", (success? "true" : "false"));
					
					// A pending score is posted only when it is non-zero.
					if (ScoreManager.instance != null && ScoreManager.instance.currentScore != 0) {
						ScoreManager.instance.OnEnableLeaderboards (); // Hey, I'm authenticated and signed in!
						PostRecord (ScoreManager.instance.currentScore);
					}
					// On a failed sign-in this call does nothing, because LoadFromCloud checks
					// Authenticated.
					LoadFromCloud (); // we should sync when the first authentication is achieved, however this is not the method I would prefer since this block will diseapear if we only start the authentication when the user press the button in the options menu
				}
				
				// The sync controller may not exist in the current scene.
				if (GoogleSyncController.instance != null) {
					GoogleSyncController.instance.OnAuthFinished(Authenticated);
				}
				// auth finished
				
				LoadCurrentRanking();// everytime that we authenticate we want to know his position on the record table
			});
		}	
		
		/**Cierra la sesión en el servicio de Google Play Juegos.
		 */
		public void SignOut() {
			PlayGamesPlatform.Instance.SignOut();
			// The sign status display is refreshed only while the options screen is showing.
			if (GameController.instance.gState == GameController.GameState.Options) {
				OptionsController.instance.UpdateSignStatus();
			}
		}
		
		/** This method will try to read the saved game and, if found, update the local progress with the cloud data.
		 */
		private void ProcessCloudData(byte[] cloudData) {
			// Null data means no cloud save exists yet, so local progress is written to disk and
			// uploaded instead.
			if (cloudData == null) {
				Debug.Log("No data saved to the cloud yet...");
				SaveProgress();
				return;
			}
			
			// Cloud data replaces local state and is then written to disk so both copies match
			// before the HUD refreshes.
			CrossyRobotDataManager.instance.FromString(CrossyRobotDataManager.FromBytes(cloudData));
			OneSignal.SendTag("LoadedFromCloud", "true");
			
			SaveToDisk();
			
			HUDController.instance.UpdateCurrency ();
		}
		
		/** Cargar el progreso del cloud
		 */
		public void LoadFromCloud() {
			// Doing nothing when signed out lets this be called from a menu without waiting for
			// sign-in.
			if (Authenticated) // porque si meten un boton en las opciones eso se lanzara sin necesidad de esperar
			{
				mSaving = false;
				// Open the file to get the cloud data
				((PlayGamesPlatform) Social.Active).SavedGame.OpenWithAutomaticConflictResolution (mAutoSaveName, DataSource.ReadCacheOrNetwork, 
				                                                                        ConflictResolutionStrategy.UseLongestPlaytime, 
					(SavedGameRequestStatus status, ISavedGameMetadata savedGame) => {
						// Handle reading or writing of saved game.
						if (status == SavedGameRequestStatus.Success)
							((PlayGamesPlatform) Social.Active).SavedGame.ReadBinaryData(savedGame, SavedGameLoaded);
						else
							SavedGameLoaded(status, null);
					});
			}
		}
		
		/** Save the data to the cloud
		 * 
		 */
		private void SaveToCloud(string filename) {
			if (Authenticated)
			{
				mSaving = true;
				// Open the file to get the cloud data
				((PlayGamesPlatform) Social.Active).SavedGame.OpenWithAutomaticConflictResolution (mAutoSaveName, DataSource.ReadCacheOrNetwork, 
				                                                                        ConflictResolutionStrategy.UseLongestPlaytime, 
					(SavedGameRequestStatus status, ISavedGameMetadata savedGame) => {
						// Handle reading or writing of saved game.
						if (status != SavedGameRequestStatus.Success) {
							SavedGameWritten(status, savedGame);
							return;
						}
						byte[] data = CrossyRobotDataManager.instance.ToBytes();
						// The description carries device local time. The commit result is reported
						// to SavedGameWritten.
						SavedGameMetadataUpdate builder = new SavedGameMetadataUpdate.Builder().WithUpdatedDescription("Saved Game at " + DateTime.Now).Build();
						((PlayGamesPlatform) Social.Active).SavedGame.CommitUpdate(savedGame, builder, data, SavedGameWritten);
					});
			}
		}
		
		/** processa es el que realmente ejecuta lo que den
		 */
		public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data) {
			if (status == SavedGameRequestStatus.Success) {
				ProcessCloudData(data);
			} else {
				Debug.LogWarning("Error reading game: " + status);
			}
		}
		
		/** gets the status from de cloud saving
		 */
		public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game) {
			if (status == SavedGameRequestStatus.Success) {
				Debug.LogWarning("Game saved correctly: " + status);
			} else {
				Debug.LogWarning("Error saving game: " + status);
			}
		}
		
		/** ********************
		 * leaderboards control
		 ********************/
		public void PostDistanceAchievement(int record) {
			if (!Authenticated) {
				return; // isn't a fatal error
			}
			
			// Thresholds add up: a record of 25 reports the 5, 10 and 20 achievements. Each is
			// sent at 100 percent, and the results are ignored.
			if (record >= 5) {
				Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_5", 100.0, (bool success) => {
				});
			}
			
			if (record >= 10) {
				Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_10", 100.0, (bool success) => {
				});
			}
			
			if (record >= 20) {
				Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_20", 100.0, (bool success) => {
				});
			}
			
			if (record >= 50) {
				Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_50", 100.0, (bool success) => {
				});
			}
			
			if (record >= 100) {
				Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_100", 100.0, (bool success) => {
				});
			}
		}

		/// <summary>
		/// Posts the score, refreshes the rank only if the post succeeds, and reports distance
		/// achievements straight away whatever the post result.
		/// </summary>
		public void PostRecord(int record) {
			if (!Authenticated) {
				return; // isn't a fatal error
			}
			
						string leaderboardID = "LEADERBOARD_ID";
						
						//post a score in the identify clasification row (record)
						Social.ReportScore (record, leaderboardID, (bool success) => {
							if (success) {
								Debug.Log ("score posted correctly");
								LoadCurrentRanking (); // we have added a new record, so we must to know our new position
							} else {
								Debug.Log ("cant post the record");
							}
						});

			// lo hacemos post
			PostDistanceAchievement (record);

		}
		
		/** LoadCurrentRanking processes the classification and gets our current record's position
		 ***********************/
		public void LoadCurrentRanking() {
			if (!Authenticated) {
				return; // isn't a fatal error
			}
			
			string leaderboardID = "LEADERBOARD_ID";
			
			// we check what records are in the leaderboard
			Social.LoadScores(leaderboardID, scores =>
			{
				// Find returns null when the local player is not among the loaded scores; the
				// stored ranking then stays unchanged.
				if (scores.Length > 0)
				{
					IScore iscore = scores.ToList (). Find ((sc) => {
						return sc.userID.Equals (Social.localUser.id);
					});
					
					if (iscore != null) {
						VariablesGlobales.ranking = iscore.rank;
						Debug.Log("My ranking is "+iscore.rank);
					}
				}
			});
		}

		/** Finalizo el juego , **no se usa**
		 * 
		 */
		public void OnFinishGame() {
		}
		
		/** ***********************************
		 * Lets show to the operative system's
		 * interface with the leaderboards
		 ************************************/
		public void ShowLeaderboardUI() {
			Social.ShowLeaderboardUI();
		}
	}
}
