using LanriTo.Debugger;

using Crestron.SimplSharp.WebScripting;



namespace LanriTo.WebScripting
{
    /// <summary>
    /// Handles Web-Scripting Interface (WSI. - A.K.A. CWS - CresWebServer)
    /// </summary>
    public class WSRouteHandler : IHttpCwsHandler
    {
        /// <summary>
        /// WSI/CWS OnProcessResponse Event
        /// </summary>
        public event ProcessResponseHandler OnProcessResonse;

        /// <summary>
        /// Method called when an element makes a request.
        /// </summary>
        /// <param name="context">Holds context of the request.</param>
        public void ProcessRequest(HttpCwsContext context)
        {
            // With no subscriber the request is left unanswered, since nothing else writes to the
            // response.
            if (this.OnProcessResonse != null)
                this.OnProcessResonse(this, context);
        }
    }
}
