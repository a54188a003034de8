/*
 * Turns a "Controller/Action" string into a reflective call. It finds the type named after the
 * first part plus "Controller" in this namespace and assembly, creates a new instance with the
 * parameterless constructor, and invokes the named public method with data as its one argument.
 */
using System;
using valvivex.Integra.Common;

namespace valvivex.Integra.Controllers
{
    /// <summary>
    /// Routes "Controller/Action" to the public method Action of valvivex.Integra.Controllers.ControllerController.
    /// </summary>
    public static class Dispatcher
    {
        public static IHostServices HostServices { get; private set; }

        public static void SetHostServices(IHostServices host)
        {
            HostServices = host;
        }

        public static object SendAction(string action, object data)
        {
            try
            {
                // For example, "App/PreloadTransform" resolves to AppController.PreloadTransform.
                // A route without a slash fails at route[1], and like any other failure it is
                // logged and returns null.
                string[] route = action.Split('/');
                Type controllerType = typeof(Dispatcher).Assembly.GetType(typeof(Dispatcher).Namespace + "." + route[0] + "Controller", true);
                object controller = Activator.CreateInstance(controllerType);
                return controllerType.GetMethod(route[1]).Invoke(controller, new object[] { data });
            }
            catch (Exception ex)
            {
                IntegraLogger.Current.Error("Azione non eseguita: " + action, ex);
                return null;
            }
        }
    }
}
