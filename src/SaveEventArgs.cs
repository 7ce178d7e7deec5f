using MediaResCommon.Model;
using System;

namespace MediaResCatcher2018.Events
{
    /// <summary>
    /// Hands the resource that the storage worker has just worked to SaveEvent's listeners.
    /// </summary>
    public class SaveEventArgs : EventArgs
    {
        public SaveEventArgs(Resource res)
        {
            Resource = res;
        }

        public Resource Resource { get; }
    }
}
