/*
 * Callback signature that takes a sender and a Crestron web scripting HTTP context.
 */
using Crestron.SimplSharp.WebScripting;

namespace LanriTo.WebScripting
{
    public delegate void ProcessResponseHandler(object sender, HttpCwsContext context);
}
