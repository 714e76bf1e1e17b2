/*
 * Supplies the fixed strings used as task types, variable IO and variable types; code compares
 * them with ==, which for strings compares text. TaskType.Control and VariableType.Control share
 * the text "Control", as do the two Estimation values, so a type string alone does not show which
 * set it came from.
 */
namespace ConflictionMatrix.Util
{
    public static class dataUtil
    {
        /// <summary>
        /// Demux has no user; split-out tasks are typed Estimation.
        /// </summary>
        public static class TaskType
        {
            private static string controlTask = "Control";
            private static string estimationTask = "Estimation";
            private static string demuxTask = "Demux";

            public static string Control { get { return controlTask; } }
            public static string Estimation { get { return estimationTask; } }
            public static string Demux { get { return demuxTask; } }
        }

        public static class VariableIO
        {
            private static string inputVar = "Input";
            private static string outputVar = "Output";

            public static string Input { get { return inputVar; } }
            public static string Output { get { return outputVar; } }
        }

        public static class VariableType
        {
            private static string controlVariable = "Control";
            private static string estimationVariable = "Estimation";

            public static string Control { get { return controlVariable; } }
            public static string Estimation { get { return estimationVariable; } }
        }
    }
}
