/*
 * A ComJob that only sends: its response timeout is zero and it reports its response complete at
 * once.
 */
namespace DispManager.Communication
{
    internal class NoResponseComJob : ComJob
    {
        public NoResponseComJob(byte[] data)
            : base(data)
        {
            ResponseToutms = 0;
        }

        public override bool CheckResponseComplete()
        {
            return true;
        }
    }
}
