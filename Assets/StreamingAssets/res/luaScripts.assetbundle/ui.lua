-- The screens' side of UIManager. A battle result queues its view to be shown again when the
-- main scene is back (gobal_excuteTransferSceneInfo).
notifications = {}
transferSceneInfo = {}
newHandOperations = {}

function gobal_sendNotification(view, note, body)
    notifications[#notifications + 1] = view .. ":" .. note
    print("[lua] " .. view .. " <- " .. note)
    if note == "BATTLE_END" then
        transferSceneInfo[#transferSceneInfo + 1] = view
    end
end

function gobal_excuteTransferSceneInfo()
    local views = transferSceneInfo
    transferSceneInfo = {}
    for _, view in ipairs(views) do
        gobal_sendNotification(view, "SHOW_VIEW")
    end
end

function gobal_sendNewHandOperationData(data)
    newHandOperations[#newHandOperations + 1] = data
    print("[lua] report " .. data)
end
