/*
 * Holds the timing rules for interstitials. GamePlayed counts finished games, and each recorded
 * display resets both the clock and that count.
 */
using UnityEngine;

namespace VelviTix
{
    /// <summary>
    /// The first interstitial waits delayBeforeFirst seconds of Unity time; later ones wait
    /// delayBetween seconds OR maxGamesBetween finished games since the last one.
    /// </summary>
    internal class InterstitialAdDisplayConditions
    {
        private int _delayBeforeFirst;
        private int _delayBetween;
        private int _maxGamesBetween;
        private bool _displayed = false;
        private float _lastDisplayTime;
        private int _gamesSinceLastDisplay;

        /// <summary>
        /// Defaults: 30 s before the first interstitial, then 60 s or 3 games between two.
        /// </summary>
        public InterstitialAdDisplayConditions() : this(30, 60, 3)
        {
        }

        public InterstitialAdDisplayConditions(int delayBeforeFirst, int delayBetween, int maxGamesBetween)
        {
            _delayBeforeFirst = delayBeforeFirst;
            _delayBetween = delayBetween;
            _maxGamesBetween = maxGamesBetween;
        }

        public bool AreConditionsMet()
        {
            if (!_displayed)
            {
                // Games played before the first display do not count towards it.
                return Time.time >= _delayBeforeFirst;
            }
            // With the defaults and a display at 100 s: at 130 s after 2 games this is false,
            // after a third game it is true, and from 160 s it is true whatever the count.
            return Time.time - _lastDisplayTime >= _delayBetween || _gamesSinceLastDisplay >= _maxGamesBetween;
        }

        public void GamePlayed()
        {
            _gamesSinceLastDisplay++;
        }

        public void InterstitialDisplayed()
        {
            _displayed = true;
            _lastDisplayTime = Time.time;
            _gamesSinceLastDisplay = 0;
        }

        public override string ToString()
        {
            return _delayBeforeFirst + "s before the first interstitial, " + _delayBetween + "s OR " + _maxGamesBetween + " games between two";
        }
    }
}
