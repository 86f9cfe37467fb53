using System;
using System.Security.Principal;
using System.Windows.Forms;

namespace StartupUnblocker
{
    /// <summary>
    /// Checks if user is an admin
    /// </summary>
    public static class IsAdmin
    {
        private static Boolean isChecked = false;
        private static Boolean isAdmin = false;

        // returns true if the user is an admin
        public static Boolean Check()
        {
            if (!isChecked)
            {
                WindowsPrincipal wp = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                isAdmin = wp.IsInRole(WindowsBuiltInRole.Administrator);
                isChecked = true;
            }

            return isAdmin;
        }
    }
}
