/*
 * Declares a Draw call that receives a Graphics and a target Rectangle.
 */
using GALMEZA.Service;
using System.Drawing;

namespace GALMEZA.UI.Core
{
    public interface IModule
    {
        void Draw(Graphics g, Rectangle rect);
    }
}
