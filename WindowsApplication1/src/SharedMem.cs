/*
 * Opens a named shared memory section through W32Lib, keeps its handle and its mapped view, and
 * hands out the view's address. OpenMap sets both fields, GetMapPtr returns the view, and
 * CloseMap, also run by the finalizer, releases the view before the handle and sets both back to
 * zero.
 */
namespace WindowsApplication1
{
    using System;

    public class SharedMem
    {
        //共有メモリ用.
        IntPtr m_hUseMap = IntPtr.Zero;
        IntPtr m_pUseMapBuffer = IntPtr.Zero;

        //---------------------------------------------------------------
        // コンストラクタ
        //---------------------------------------------------------------
        public SharedMem()
        {
            //共有メモリ初期化.
            m_hUseMap = IntPtr.Zero;
            m_pUseMapBuffer = IntPtr.Zero;
        }

        //---------------------------------------------------------------
        // デストラクタ
        //---------------------------------------------------------------
        ~SharedMem()
        {
            // CloseMap resets both fields, so running it here after an explicit call does nothing
            // more.
            CloseMap();
        }

        //---------------------------------------------------------------
        //	共有メモリクローズ
        //---------------------------------------------------------------
        public void CloseMap()
        {
            //共有メモリ解放
            if (m_pUseMapBuffer != IntPtr.Zero)
            {
                // The view is released before the handle it was mapped from.
                W32Lib.UnmapViewOfFile(m_pUseMapBuffer);
                m_pUseMapBuffer = IntPtr.Zero;
            }
            if (m_hUseMap != IntPtr.Zero)
            {
                W32Lib.CloseHandle(m_hUseMap);
                m_hUseMap = IntPtr.Zero;
            }
        }

        //---------------------------------------------------------------
        //	共有メモリポインタ取得
        //---------------------------------------------------------------
        public IntPtr GetMapPtr()
        {
            // IntPtr.Zero until OpenMap succeeds and again after CloseMap, so callers must check
            // for it before use.
            return m_pUseMapBuffer;
        }

        //---------------------------------------------------------------
        //	 共有メモリオープン
        //---------------------------------------------------------------
        public bool OpenMap(string strShareName, uint nSize)
        {
            // The section is looked up by name; a zero handle means it could not be opened, and
            // nothing is kept.
            m_hUseMap = W32Lib.OpenFileMapping(W32Lib.FILE_MAP_ALL_ACCESS, false, strShareName);
            if (m_hUseMap == IntPtr.Zero)
            {
                return false;
            }
            else
            {
                // The view covers nSize bytes from the start of the section.
                m_pUseMapBuffer = W32Lib.MapViewOfFile(m_hUseMap, W32Lib.FILE_MAP_ALL_ACCESS, 0, 0, (int)nSize);
                if (m_pUseMapBuffer == IntPtr.Zero)
                {
                    // If mapping fails, the handle is closed at once, so a false return leaves
                    // neither a handle nor a view open.
                    W32Lib.CloseHandle(m_hUseMap);
                    m_hUseMap = IntPtr.Zero;
                    return false;
                }
            }

            //成功
            return true;
        }
    }
}
