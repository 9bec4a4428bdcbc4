namespace admob
{
    /**
	 * int Banner的停靠位置，一共9个，分别为3x3
	 * TOP_LEFT
	 * TOP_CENTER
	 * TOP_RIGHT
	 * ---------
	 * MIDDLE_LEFT
	 * MIDDLE_CENTER
	 * MIDDLE_RIGHT
	 * ---------
	 * BOTTOM_LEFT
	 * BOTTOM_CENTER
	 * BOTTOM_RIGHT
	*/
    public class AdPosition
    {
        public static readonly int ABSOLUTE = 0;
        /// <summary>
        /// Top left.
        /// </summary>
        public static readonly int TOP_LEFT = 1;
        /// <summary>
        /// Top centered.
        /// </summary>
        public static readonly int TOP_CENTER = 2;
        /// <summary>
        /// Top right.
        /// </summary>
        public static readonly int TOP_RIGHT = 3;
        /// <summary>
        /// Middle left.
        /// </summary>
        public static readonly int MIDDLE_LEFT = 4;
        /// <summary>
		/// Middle centered
		/// </summary>
        public static readonly int MIDDLE_CENTER = 5;
        /// <summary> 
		///Middle right
		/// </summary>
        public static readonly int MIDDLE_RIGHT = 6;
        /// <summary>
		/// bottom left
		/// </summary>
        public static readonly int BOTTOM_LEFT = 7;
        /// <summary>
		/// bottom centered
		/// </summary>
        public static readonly int BOTTOM_CENTER = 8;
        /// <summary>
		/// bottom right
		/// </summary>
        public static readonly int BOTTOM_RIGHT = 9;
    }
}
