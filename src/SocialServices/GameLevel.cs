namespace SocialServices {
	/**<summary>Representa una puntuación y estrellas en un nivel del juego.</summary>*/
	public class GameLevel {
		/**<summary>Puntuación obtenida.</summary>*/
		private int mScore;
		/**<summary>Puntuación obtenida.</summary>*/
		public int Score {
			get { return mScore; }
			set { mScore = value; }
		}
		
		/**<summary>Estrellas obtenidas.</summary>*/
		public int Stars {
			get { return mStars; }
			set { mStars = value; }
		}
		
		/**<summary>Estrellas obtenidas en la partida actual.</summary>*/
		private int mStars;
		
		/**<summary>Inicializa un nuevo objeto de tipo GameLevel.</summary>*/
		public GameLevel() {
			Score = Stars = 0;
		}
		
		/**<summary>Inicializa un nuevo objeto de tipo GameLevel con puntuación y estrellas predefinidas.</summary>
		 *
		 *<param name="_score">Puntuación prefijada.</param>
		 *<param name="_stars">Estrellas pre-seteadas.</param>
		 *
		 * <remarks><para>Usado especialmente para deserialización.</para></remarks>
		 */
		public GameLevel(int _score, int _stars) {
			Score = _score;
			Stars = _stars;
		}
		
		/**<summary>Serializa el nivel a una sola cadena.</summary>
		 * <returns>Cadena con los datos del nivel en una sola línea.</returns>
		 */
		public override string ToString () {
			// SetFromString reads this format back, splitting on single spaces; changing the tag
			// or separators breaks saved records.
			return string.Format ("GL {0} {1}", Score, Stars);
		}
		
		/**<summary>Deserializa el nivel desde una cadena generada a partir de ToString.</summary>
		 */
		public void SetFromString (string s) {
			
			// The first part (the "GL" tag) is skipped. Fewer than three parts or non-numeric
			// fields throw. "GL 120 3" gives Score 120, Stars 3.
			string[] parts = s.Split (new char[] {' '});
			
			Score = int.Parse (parts[1]);
			Stars = int.Parse (parts[2]);
		}
		
		/**<summary>Crea un nueva instancia de GameLevel generada a partir de una cadena con la misma forma que ToString.</summary>*/
		public static GameLevel FromString (string s) {
			GameLevel gl = new GameLevel();
			gl.SetFromString(s);
			
			return gl;
		}
		
		/**<summary>Mezcla este registro con el registro pasado por parámetro.</summary>
		 * <returns>true si se actualizó algún campo.</returns>
		 *
		 * <remarks><para>La intención es que sea simétrico: a.MergeWith(b) debe dar el mismo resultado que b.MergeWith(a);</para></remarks>
		 */
		public bool MergeWith(GameLevel other) {
			bool modified = false;
			
			// Each field keeps the larger value on its own, so merging (100, 3) with (150, 2)
			// gives (150, 3) whichever side calls.
			if (other.Score > Score) {
				Score = other.Score;
				modified = true;
			}
			
			if (other.Stars > Stars) {
				Stars = other.Stars;
				modified = true;
			}
			
			return modified;
		}
	}
}
