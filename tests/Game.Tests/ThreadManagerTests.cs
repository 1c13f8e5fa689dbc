/*
 * Checks a worker loop run by ThreadManager: the test thread hands it two rounds with ProcessStart
 * and ProcessJoin, checks the shared counter after each, then calls Join.
 */
using System.Threading;
using TormeBex;
using Xunit;

namespace Game.Tests
{
    public class ThreadManagerTests
    {
        [Fact]
        public void OneUnitOfWorkGoesToTheWorkerAndBackAndJoinEndsIt()
        {
            int done = 0;
            // Set to null first so the lambda can capture manager before the constructor returns.
            ThreadManager manager = null;
            manager = new ThreadManager(() =>
            {
                for (;;)
                {
                    manager.ProcessBegin();
                    // Exit is checked after waking, so Join ends the loop without another count.
                    if (manager.IsExit())
                        break;
                    Interlocked.Increment(ref done);
                    manager.ProcessEnd();
                }
            });
            manager.Start();

            manager.ProcessStart();
            manager.ProcessJoin();
            Assert.Equal(1, done);

            manager.ProcessStart();
            manager.ProcessJoin();
            Assert.Equal(2, done);

            manager.Join();
            Assert.True(manager.IsExit());
        }
    }
}
