/*
 * Gives views a dirty flag: RenderLater sets it, RenderOnDemand renders only while it is set, and
 * RenderNow renders and clears it. The flag starts set, so the first on-demand call renders.
 */
using UnityEngine;

namespace Norvotor
{
    public class View : MonoBehaviour
    {
        private bool _shouldRender = true;

        public void RenderNow()
        {
            Render();
            _shouldRender = false;
        }

        public void RenderLater()
        {
            _shouldRender = true;
        }
        
        protected virtual void Render()
        {
        }

        public void RenderOnDemand()
        {
            if (_shouldRender)
            {
                RenderNow();
            }
        }
    }
}
