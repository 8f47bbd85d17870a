/*
 * Declares an enum with two lifetime options, Transient and Singleton, for use elsewhere in
 * VTradeBoss.Global.
 */
using System.Windows.Forms;
using GALMEZA.Control.Bar;
using GALMEZA.Service.ProLoginManage;
using GALMEZA.Service;
using Microsoft.Extensions.DependencyInjection;
using System.Net.NetworkInformation;
using GALMEZA.Common;
using GALMEZA.Control.Pagination;
using GALMEZA.UI.Core.Controls;

namespace VTradeBoss.Global
{
    public enum FormLifetime
    {
        /// <summary>
        /// Declared first, so it has value 0 and is what default(FormLifetime) or an unassigned
        /// FormLifetime field holds.
        /// </summary>
        Transient,
        Singleton
    }
}
