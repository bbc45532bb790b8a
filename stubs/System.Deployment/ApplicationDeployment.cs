/*
 * Stand-in for ClickOnce's ApplicationDeployment, which Mono's System.Deployment does not hold.
 * Nothing on this machine is a ClickOnce install, so IsNetworkDeployed is false and there is no
 * current deployment to hand out.
 */
namespace System.Deployment.Application
{
    public class ApplicationDeployment
    {
        private ApplicationDeployment()
        {
        }

        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidOperationException("The application is not a ClickOnce deployment."); }
        }

        public string DataDirectory
        {
            get { return null; }
        }
    }
}
