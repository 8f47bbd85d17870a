/*
 * Turns a list of trading sessions into per-minute time points for an intraday chart. Assigning
 * TradeTime clears TimeXAxis and rebuilds it together with the session minute counts. TimeStartMin
 * then finds the session that holds a given time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMEZA.Control.Charts.CandleSticks.Model{
    public class TimeShareType{
        /// <summary>
        /// Stays 331 until a non-empty session list is assigned.
        /// </summary>
        public int ShareTotalPointCount = 331;

        public int ShareStartPointCount;
        public int ShareMidPointCount;
        public int ShareEndPointCount;

        private IEnumerable<(DateTime, DateTime)> _tradeTime;
        public IEnumerable<(DateTime, DateTime)> TradeTime{
            get => _tradeTime;
            set{
                _tradeTime = value;
                // Setting the sessions rebuilds the counts and TimeXAxis from scratch.
                TimeXAxis.Clear();
                SelectTimePoint(value);
            }
        }

        public List<DateTime> TimeXAxis = new List<DateTime>();

        void SelectTimePoint(IEnumerable<(DateTime, DateTime)> tradeTimeLst){
            if (tradeTimeLst.Count() > 0){
                ShareTotalPointCount = 0;
                var ts = 0;
                foreach (var (tsStart, tsEnd) in tradeTimeLst){
                    var count = (int) tsEnd.Subtract(tsStart).TotalMinutes;
                    ShareTotalPointCount += count;

                    // Only the first three sessions fill the start, mid and end counts, while
                    // later sessions still add to the total.
                    if (ts == 0)
                        ShareStartPointCount = count;
                    else if (ts == 1)
                        ShareMidPointCount = count;
                    else if (ts == 2) ShareEndPointCount = count;

                    // Both ends are included, so a 09:30–11:30 session counts 120 minutes but adds
                    // 121 points.
                    for (var i = 0; i <= count; i++) TimeXAxis.Add(tsStart.AddMinutes(i));

                    ts++;
                }
            }
        }


        public int TimeStartMin(DateTime dt){
            foreach (var (tsStart, tsEnd) in _tradeTime)
                if (tsStart.Day != tsEnd.Day){
                    if (dt.TimeOfDay >= tsStart.TimeOfDay || dt.TimeOfDay <= tsEnd.TimeOfDay)
                        return tsStart.Minute;
                }
                else{
                    if (dt.TimeOfDay >= tsStart.TimeOfDay && dt.TimeOfDay <= tsEnd.TimeOfDay)
                        return tsStart.Minute;
                }

            // Returned when no session contains the time of day.
            return -1;
        }
    }
}
