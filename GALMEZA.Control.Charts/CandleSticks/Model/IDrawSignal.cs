/*
 * Declares a tab kind that separates the intraday time-share view from the technical-indicator
 * view, and an internal interface for objects that paint signals onto a control and can be
 * switched on or off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    public enum TabType
    {
       /// <summary>
       /// 分时
       /// </summary>
       Times = 0,
        
       /// <summary>
       /// 技术指标
       /// </summary>
       TechIndex = 1,
    }
    
    internal interface IDrawSignal<TControl>
    {
        void DrawSignal(TControl control, Graphics gp);

        event Action<List<string>> CharFormSymbolChanged;

        bool EnableShowSignal { get; set; }
    }

    
}
