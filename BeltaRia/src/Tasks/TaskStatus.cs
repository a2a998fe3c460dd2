/*
 * Status enumerations, one for jobs and one for tasks.
 */
namespace BeltaRia.Tasks
{
    /// <summary>
    /// Implicit values count from zero in declaration order, so inserting a member renumbers the
    /// later ones.
    /// </summary>
    public enum JobStatus
    {
        JS_INIT,
        JS_VALID,
        JS_INVALID,
        JS_CLONEING,
        JS_CLONE_FINISH,
        JS_UPLOADING,
        JS_UPLOAD_FINISH,
        JS_IMPORTING,
        JS_IMPORT_FINISH,
        JS_FAILED,
        JS_FINISH
    }

    public enum TaskStatus
    {
        TS_INIT,
        TS_PROCESSING,
        TS_FAILED,
        TS_FINISH
    }
}
