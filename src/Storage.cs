/*
 * Queues resources and, once Start runs a one-second timer, drains the queue on a background
 * thread. Each resource is sent to save, update or delete through Form1.Catcher according to its
 * status field, and SaveEvent fires after each one it acts on. The working flag makes ticks return
 * without starting another thread while a drain is still running: Timer_Tick sets it and the drain
 * thread clears it. A failed call writes a prefixed error message back into the status field.
 */
using MediaResCommon.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Guodao;
using System.Collections;
using MediaResCatcher2018.Events;
using System.Windows.Forms;
using System.Threading;

namespace MediaResCatcher2018
{
    public class Storage
    {
        /// <summary>
        /// Pending resources, locked on itself while enqueuing and dequeuing.
        /// </summary>
        private Queue<Resource> ListQueue = new Queue<Resource>();

        private bool working = false;

        public void Start()
        {
            // A WinForms timer raises Tick on the UI thread, so Start needs a thread with a
            // message loop.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Enabled = true;
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (working)
            {
                return;
            }
            working = true;
            Execute();
        }

        public void AddPooledRes(Resource res)
        {
            lock(ListQueue)
            {
                // Contains uses Resource equality, so a resource that is still waiting is not
                // queued twice, but one already dequeued can be queued again.
                if(ListQueue.Contains(res))
                {
                    return;
                }
                ListQueue.Enqueue(res);
            }
        }

        private void Execute()
        {
            new Thread(() =>
            {
                while (ListQueue.Count > 0)
                {
                    Resource res = null;
                    lock(ListQueue)
                    {
                        res = ListQueue.Dequeue();
                    }
                    // A missing status gives null, which matches no branch, so the resource is
                    // dropped without an event.
                    string status = res.GetValue(Form1.Catcher.GetStatusField(), true)?.ToString();
                    if (status == "新")
                    {
                        //add
                        save(res);
                        SaveEvent?.Invoke(this, new Events.SaveEventArgs(res));
                    }
                    else if (status == "改")
                    {
                        //update
                        update(res);
                        SaveEvent?.Invoke(this, new Events.SaveEventArgs(res));
                    }
                    else if (status == "删")
                    {
                        //delete
                        delete(res);
                        SaveEvent?.Invoke(this, new Events.SaveEventArgs(res));
                    }
                    else if (status == "刷")
                    {
                        //refresh browser
                        SaveEvent?.Invoke(this, new Events.SaveEventArgs(res));
                    }
                    else if (status == "存")
                    {
                        //fresh save
                        object id = res.GetValue(Form1.Catcher.GetRecordPkName(), true);
                        // Saves only when the key is empty or "0"; for example, an id of 42 is
                        // skipped and no event fires.
                        if (common.IsEmpty(id) || id.ToString() == "0")
                        {
                            save(res);
                            SaveEvent?.Invoke(this, new Events.SaveEventArgs(res));
                        }
                    }
                }
                // Cleared only after the queue is found empty, which lets the next tick start a
                // new drain.
                working = false;
            }).Start();
        }

        private void save(Resource res)
        {
            // Any non-empty return is treated as an error message and stored in the status field,
            // where SaveEvent handlers can see it.
            string ret = Form1.Catcher.Save(res);
            if(ret != "")
            {
                res.SetValue(Form1.Catcher.GetStatusField(), string.Format("错误:{0}",ret), "", "");
            }
        }

        private void update(Resource res)
        {
            string ret = Form1.Catcher.Update(res);
            if (ret != "")
            {
                res.SetValue(Form1.Catcher.GetStatusField(), string.Format("错误:{0}", ret), "", "");
            }
        }

        public void delete(Resource res)
        {
            string ret = Form1.Catcher.Delete(res);
            if (ret != "")
            {
                res.SetValue(Form1.Catcher.GetStatusField(), string.Format("错误:{0}", ret), "", "");
            }
        }

        /// <summary>
        /// Raised on the drain thread, so handlers that touch controls must marshal to the UI
        /// thread.
        /// </summary>
        public event SaveEventHandle SaveEvent;
        public delegate void SaveEventHandle(object sender, SaveEventArgs e);
    }
}
