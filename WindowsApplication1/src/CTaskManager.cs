/*
 * Keeps a project's tasks in five lists by kind, plus a separate initial task, and hands out IDs
 * as tasks are added. Main, timer and event tasks take their list length as ID. Subroutines and
 * motion routines draw IDs from their own CSubIDMgr and are inserted so that each list stays
 * sorted by ID. NewProject resets every list and ID pool and creates the initial task that GetTask
 * checks before the lists.
 */
using System.Collections;

namespace WindowsApplication1
{
    /// <summary>
    /// The tasks of the project, by kind, each list in ID order.
    /// </summary>
    public class CTaskManager
    {
        public CPlcTask InitialTask;
        /// <summary>
        /// Entries are read back as CPlcTask. For main, timer and event tasks added through
        /// AddTask, the ID equals the list position at the time of adding.
        /// </summary>
        public ArrayList MainTaskOrderID = new ArrayList();
        public ArrayList TimerTaskOrderID = new ArrayList();
        public ArrayList EventTaskOrderID = new ArrayList();
        public ArrayList SubRoutineTaskOrderID = new ArrayList();
        public ArrayList MotionRoutineTaskOrderID = new ArrayList();

        /// <summary>
        /// Each routine kind draws from its own pool, so IDs are handed out independently for the
        /// two kinds.
        /// </summary>
        private CSubIDMgr SubRoutineIDs = new CSubIDMgr();
        private CSubIDMgr MotionRoutineIDs = new CSubIDMgr();

        /// <summary>
        /// The tasks of a new project: the initial task and one main task.
        /// </summary>
        public void NewProject()
        {
            MainTaskOrderID.Clear();
            TimerTaskOrderID.Clear();
            EventTaskOrderID.Clear();
            SubRoutineTaskOrderID.Clear();
            MotionRoutineTaskOrderID.Clear();
            SubRoutineIDs.Clear();
            MotionRoutineIDs.Clear();
            // The initial task lives outside the lists and gets no ID here.
            InitialTask = new CPlcTask();
            InitialTask.TaskType = TASK_TYPE.INITIAL_TASK;
            InitialTask.TaskName = "Initial";
            // The lists were just cleared, so this first main task gets ID 0.
            AddTask(new CMainTask(), TASK_TYPE.MAIN_TASK, "Task1");
        }

        /// <summary>
        /// Adds a task to the list of its kind; routines get the lowest free ID.
        /// </summary>
        public bool AddTask(CPlcTask task, TASK_TYPE type, string name)
        {
            // Type and name are set even when the type matches no case and false is returned.
            task.TaskType = type;
            task.TaskName = name;
            switch (type)
            {
                case TASK_TYPE.MAIN_TASK:
                    // The ID is the current count, so main tasks added in turn get 0, 1, 2.
                    task.ID = MainTaskOrderID.Count;
                    MainTaskOrderID.Add(task);
                    return true;
                case TASK_TYPE.TIMER_TASK:
                    task.ID = TimerTaskOrderID.Count;
                    TimerTaskOrderID.Add(task);
                    return true;
                case TASK_TYPE.EVENT_TASK:
                    task.ID = EventTaskOrderID.Count;
                    EventTaskOrderID.Add(task);
                    return true;
                case TASK_TYPE.SUBROUTINE_TASK:
                    return AddRoutine(task, SubRoutineIDs, SubRoutineTaskOrderID);
                case TASK_TYPE.MOTIONROUTINE_TASK:
                    return AddRoutine(task, MotionRoutineIDs, MotionRoutineTaskOrderID);
            }
            return false;
        }

        private static bool AddRoutine(CPlcTask task, CSubIDMgr ids, ArrayList list)
        {
            // If SetID refuses the ID, false is returned and neither the task's ID nor the list
            // changes.
            int id = ids.GetFreeID();
            if (!ids.SetID(id))
                return false;
            task.ID = id;
            int pos = 0;
            // Finds the first entry whose ID is not lower, which keeps the list sorted. With IDs
            // 0, 1, 3 and a new ID 2, the loop stops at index 2 and the list becomes 0, 1, 2, 3.
            while (pos < list.Count && ((CPlcTask)list[pos]).ID < id)
                pos++;
            list.Insert(pos, task);
            return true;
        }

        public bool GetTask(TASK_TYPE type, string name, ref CPlcTask task)
        {
            // Searches the initial task, then the main, timer, event, subroutine and motion
            // routine lists. It returns the first task whose kind and name both match, and leaves
            // task as passed when nothing matches.
            if (InitialTask != null && InitialTask.TaskType == type && InitialTask.TaskName == name)
            {
                task = InitialTask;
                return true;
            }
            foreach (ArrayList list in new ArrayList[] { MainTaskOrderID, TimerTaskOrderID, EventTaskOrderID, SubRoutineTaskOrderID, MotionRoutineTaskOrderID })
            {
                foreach (CPlcTask t in list)
                {
                    if (t.TaskType == type && t.TaskName == name)
                    {
                        task = t;
                        return true;
                    }
                }
            }
            return false;
        }

        public bool GetSubRoutineTask(int id, ref CPlcTask task)
        {
            return FindByID(SubRoutineTaskOrderID, id, ref task);
        }

        public bool GetMotionRoutineTask(int id, ref CPlcTask task)
        {
            return FindByID(MotionRoutineTaskOrderID, id, ref task);
        }

        private static bool FindByID(ArrayList list, int id, ref CPlcTask task)
        {
            // Linear search that returns the first entry with the given ID. On a miss, task is
            // unchanged.
            foreach (CPlcTask t in list)
            {
                if (t.ID == id)
                {
                    task = t;
                    return true;
                }
            }
            return false;
        }

        public void RenameSubRoutine(string oldName, string newName)
        {
            Rename(SubRoutineTaskOrderID, oldName, newName);
        }

        public void RenameMotionRoutine(string oldName, string newName)
        {
            Rename(MotionRoutineTaskOrderID, oldName, newName);
        }

        private static void Rename(ArrayList list, string oldName, string newName)
        {
            // Renames only the first task named oldName and does nothing when none has it. newName
            // is stored without checking whether another routine already uses it.
            foreach (CPlcTask t in list)
            {
                if (t.TaskName == oldName)
                {
                    t.TaskName = newName;
                    return;
                }
            }
        }
    }
}
