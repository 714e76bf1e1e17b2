namespace ConflictionMatrix.Util
{
    public static class FkUtil
    {
        /// <summary>
        /// Action names as plain strings; MatrixGenerator names the Fk events with them.
        /// </summary>
        public static class Action
        {
            private static string activate = "Activate";
            private static string deactivate = "Deactivate";
            private static string switcH = "Switch";

            public static string Activate { get { return activate; } }
            public static string Deactivate { get { return deactivate; } }
            public static string Switch { get { return switcH; } }
        }
    }
}
