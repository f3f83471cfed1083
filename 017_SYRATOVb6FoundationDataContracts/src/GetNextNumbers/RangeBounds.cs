namespace SYRATO.Vb6Foundation.DataContracts.GetNextNumbers {
    /// <summary>
    /// Holds the reserved range. Both ends are stored unchecked, so Minimum is not enforced to be
    /// at most Maximum; with RangeSize 3 starting at 10 the bounds would be 10 and 12.
    /// </summary>
    public class RangeBounds {
        /// <summary>
        /// Minimum/Maximum: Wertebereich einer Reserviertung von kongruenten (im Abstand 1 liegenden) nächsten laufenden Nummern.
        /// </summary>
        public RangeBounds(int minimum, int maximum) {
            _minimum = minimum;
            _maximum = maximum;
        }

        private readonly int _minimum;
        public int Minimum {
            get { return _minimum; }
        }

        private readonly int _maximum;
        public int Maximum {
            get { return _maximum; }
        }
    }
}
